/*
 * Exercises the SimpleGUI framework by building elements through Scene and driving the Host frame
 * by frame. It covers push buttons, key bindings, modal sets, tags, sliders, scrollbars and
 * containers (layout, selection, pooling, scrolling, gamepad and mouse input), as well as quads,
 * labels, movable HUD buttons, swipe panels and FpsLook. Each input helper sets a value on Host
 * and then steps frames so the GUI can react to it. Rec and Listen are attached to elements and
 * containers to record what they receive, and the assertions check those lists. Most tests call
 * Scene.gui first, run one frame before any input and finish with noErrors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using BS = SimpleButton.ButtonState;
using CI = InputHandler.ControllerInput;

public class GuiFrameworkTests : GameTest
{
	// Records the events a GUI element sends to its handlers (the button state at each).
	public class Rec : SimpleEventHandler
	{
		public List<BS> states = new List<BS>();
		/// <summary>
		/// Any sender that is not a SimpleButton is logged as BTN_RELEASED, so a list holding only
		/// BTN_RELEASED cannot tell a button release apart from an event sent by another kind of
		/// element.
		/// </summary>
		public override void onEvent(SimpleGUIElement e) { SimpleButton b = e as SimpleButton; states.Add(b != null ? b.btnState : BS.BTN_RELEASED); }
	}

	// Records what a container tells its listeners.
	public class Listen : ContainerListener, ContainerMouseListener
	{
		public List<string> calls = new List<string>();
		public void preShowContents(SimpleGUIContainer c) { calls.Add("preShow"); }
		public void postShowContents(SimpleGUIContainer c) { calls.Add("postShow"); }
		public void preHideContents(SimpleGUIContainer c) { calls.Add("preHide"); }
		/// <summary>
		/// Reads the index when the call arrives, so a cleared selection is logged as "sel-1",
		/// which the selection test expects.
		/// </summary>
		public void selectionChanged(SimpleGUIContainer c) { calls.Add("sel" + c.getSelectionIndex()); }
		public void mouseHover(SimpleGUIContainer c) { calls.Add("hover"); }
		public void mouseEnter(SimpleGUIContainer c) { calls.Add("enter"); }
		public void mouseLeave(SimpleGUIContainer c) { calls.Add("leave"); }
	}

	static SimpleGUI gui { get { return SimpleGUI.instance; } }
	public static Vector2 v(float x, float y) { return new Vector2(x, y); }
	/// <summary>
	/// Activates the element's GameObject and returns it with its own type, so building and
	/// activating fit in one expression; tests that set fields such as sendActivateEvent or
	/// inputKey do so before calling this.
	/// </summary>
	public static T on<T>(T e) where T : Component { Scene.on(e.gameObject); return e; }
	public static Rec rec(Component c) { return c.GetComponent<Rec>(); }
	/// <summary>
	/// Indexes getChildren directly, so i follows the order in which the container lists its
	/// children.
	/// </summary>
	public static RectLL rowRect(SimpleGUIContainer c, int i) { return c.getChildren()[i].r; }
	static SimpleQuad row(SimpleGUIContainer c, int i) { return (SimpleQuad)c.getChildren()[i]; }

	/// <summary>
	/// Every button gets the same 2 x 0.5 size and its own Rec, and is returned still inactive so
	/// the caller can configure it before on.
	/// </summary>
	public static SimplePushButton button(string name, Vector2 pos, Transform parent = null)
	{
		SimplePushButton b = Scene.element<SimplePushButton>(name, pos, v(2f, 0.5f), parent);
		b.gameObject.AddComponent<Rec>();
		return b;
	}

	// A selectable list at the upper left with n rows (quads, or push buttons), laid out when shown.
	public static SimpleGUIContainer list(int n, bool buttons = false, Action<SimpleGUIContainer> set = null)
	{
		// The element is created with a zero size, and its extent comes from relSize instead.
		SimpleGUIContainer c = Scene.element<SimpleGUIContainer>("List", v(0.1f, 0.1f), Vector2.zero);
		c.relSize = v(0.4f, 0.8f);
		c.vRelPadding = v(0.02f, 0.02f);
		c.enableSelection = true;
		// The callback runs after the defaults and before any rows exist, so it can override those
		// defaults or add components such as BtnSwipeContainer ahead of the children.
		if (set != null) set(c);
		for (int i = 0; i < n; i++)
		{
			SimpleQuad q = buttons ? button("Row" + i, Vector2.zero, c.transform) : Scene.element<SimpleQuad>("Row" + i, Vector2.zero, v(2f, 0.5f), c.transform);
			q.anchorPoint = SimpleGUIElement.AnchorPoint.UPPER_LEFT;
			// containerOrder is set to the row index, so rows built as quads or as buttons are
			// ordered the same way.
			q.containerOrder = i;
			// Rows are activated one by one and the container last, through the final on(c).
			Scene.on(q.gameObject);
		}
		return on(c);
	}

	/// <summary>
	/// Holds the axis for one frame and returns it to zero for one frame, so each call counts as a
	/// single movement; the gamepad tests expect exactly one selection step per flick.
	/// </summary>
	static void flick(string axis, float v)
	{
		Host.setAxis(axis, v);
		Host.frame();
		Host.setAxis(axis, 0f);
		Host.frame();
	}

	/// <summary>
	/// The release is only set and no frame follows it, so the next helper's frames are the first
	/// to see the button up.
	/// </summary>
	public static void press(string button, int frames = 1)
	{
		Host.setButton(button, true);
		Host.frames(frames);
		Host.setButton(button, false);
	}

	/// <summary>
	/// Holds the new state for the given number of frames without releasing; a release takes a
	/// later call with down set to false.
	/// </summary>
	public static void mouse(Vector2 p, bool down, int frames = 1)
	{
		Host.mousePosition = p;
		Host.setMouseButton(0, down);
		Host.frames(frames);
	}

	public static void key(KeyCode k)
	{
		Host.setKey(k, true);
		Host.frame();
		Host.setKey(k, false);
		Host.frame();
	}

	/// <summary>
	/// A plain button reports only on release, while a button with sendActivateEvent reports
	/// activation on press and deactivation when the pointer leaves it.
	/// </summary>
	[Fact]
	public void pushButtonFiresOnReleaseAndHoldButtonOnPressAndLeave()
	{
		Scene.gui();
		SimplePushButton tap = on(button("Tap", v(0.3f, 0.5f)));
		SimplePushButton hold = button("Hold", v(0.7f, 0.5f));
		hold.sendActivateEvent = true;
		on(hold);
		// One frame lets both buttons start before their r rectangles are used as click points.
		Host.frame();
		mouse(tap.r.getCenter(), true);
		Assert.Empty(rec(tap).states);
		mouse(tap.r.getCenter(), false);
		Assert.Equal(new[] { BS.BTN_RELEASED }, rec(tap).states);
		// pressed, then left while pressed: the release reaches nobody
		mouse(hold.r.getCenter(), true);
		// The pointer moves to the screen origin with the button still held, and the release that
		// follows happens away from the button.
		mouse(Vector2.zero, true);
		mouse(Vector2.zero, false);
		Assert.Equal(new[] { BS.BTN_ACTIVATED, BS.BTN_DEACTIVATED }, rec(hold).states);
		noErrors();
	}

	/// <summary>
	/// Checks that a bound key reaches its button, that a modal set containing only A blocks clicks
	/// on B, and that clearModal lifts that block.
	/// </summary>
	[Fact]
	public void keyBoundButtonAndModalSetDecideWhoGetsInput()
	{
		Scene.gui();
		SimplePushButton a = button("A", v(0.3f, 0.5f));
		a.inputKey = KeyCode.I;
		on(a);
		SimplePushButton b = on(button("B", v(0.7f, 0.5f)));
		Host.frame();
		key(KeyCode.I);
		Assert.Single(rec(a).states);
		// From here on only A may take input, so the click on B below must not be recorded.
		gui.setModalElements(new List<SimpleGUIElement> { a });
		Scene.click(b.r.getCenter());
		Assert.Empty(rec(b).states);
		Scene.click(a.r.getCenter());
		Assert.Equal(2, rec(a).states.Count);
		gui.clearModal();
		Scene.click(b.r.getCenter());
		Assert.Single(rec(b).states);
		// a hidden button ignores its key
		a.hide(true);
		key(KeyCode.I);
		Assert.Equal(2, rec(a).states.Count);
		noErrors();
	}

	/// <summary>
	/// Clicking a button that has BtnManageTaggedElements hides the button and shows every element
	/// tagged in tagsToShow, including the renderer of that element's text label.
	/// </summary>
	[Fact]
	public void taggedButtonSwitchesScreenAndTagsShowAndHide()
	{
		Scene.gui();
		SimplePushButton menu = button("Menu", v(0.3f, 0.5f));
		menu.tag = "Menu";
		menu.gameObject.AddComponent<BtnManageTaggedElements>().tagsToShow = new[] { "Options" };
		on(menu);
		SimpleQuad opt = Scene.element<SimpleQuad>("Opt", v(0.7f, 0.5f), v(2f, 0.5f), null, "Back");
		opt.tag = "Options";
		// Starts the Options element disabled, so its renderer is off after the first frame.
		opt.isEnabled = false;
		on(opt);
		Host.frame();
		// Passing true includes inactive children, so the label's renderer is found even while the
		// element is hidden.
		MeshRenderer optText = opt.textLabel.GetComponentsInChildren<MeshRenderer>(true)[0];
		Assert.False(opt.getMeshRenderer().enabled);
		Scene.click(menu.r.getCenter());
		Assert.False(menu.isEnabled || menu.getMeshRenderer().enabled);
		Assert.True(opt.isEnabled && opt.getMeshRenderer().enabled && optText.enabled);
		gui.hideElementsWithTag("Options");
		Assert.False(opt.isEnabled || opt.getMeshRenderer().enabled || optText.enabled);
		gui.showElementsWithTag("Menu");
		Assert.True(menu.isEnabled && menu.getMeshRenderer().enabled);
		// Shows only the Options tag, which enables Options and disables Menu in a single call.
		gui.showOnlyElementsWithTag("Options");
		Assert.True(opt.isEnabled && optText.enabled && !menu.isEnabled);
		noErrors();
	}

	/// <summary>
	/// Dragging the sensitivity slider stores the value in elemFloat and in PlayerPrefs, and
	/// showing the slider reloads whatever value is in PlayerPrefs.
	/// </summary>
	[Fact]
	public void sliderDragStoresValueAndShowRestoresIt()
	{
		Scene.gui();
		SimpleSlider s = Scene.element<SimpleSlider>("Sensitivity", v(0.5f, 0.5f), v(4f, 0.5f));
		s.gameObject.AddComponent<BtnSensitivitySlider>();
		on(s);
		Host.frame();
		RectLL r = s.r;
		SimpleQuad thumb = s.transform.Find("SliderButton").GetComponent<SimpleQuad>();
		// Aims the drag at 25% of the thumb's travel, which runs from half a thumb width inside
		// one end to half a thumb width inside the other; with a 400 px track and a 40 px thumb, x
		// = left + 20 + 0.25 × 360 = left + 110.
		float half = thumb.r.width / 2, x = r.left + half + 0.25f * (r.width - 2 * half);
		Scene.drag(r.getCenter(), new Vector2(x, r.getCenter().y));
		Assert.Equal(0.25f, s.elemFloat, 2);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat(MyGameMgr.OPTION_SENSITIVITY), 2);
		Assert.Equal(x, thumb.r.getCenter().x, 0);
		// Dragging far past the right end must clamp the stored value to 1.
		Scene.drag(r.getCenter(), v(r.left + r.width + 50f, 0f));
		Assert.Equal(1f, PlayerPrefs.GetFloat(MyGameMgr.OPTION_SENSITIVITY));
		// Overwrites the stored value so the hide and show below must load 0.6 instead of keeping
		// the dragged value.
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_SENSITIVITY, 0.6f);
		s.hide(true);
		s.show(true);
		Assert.Equal(0.6f, s.elemFloat, 3);
		noErrors();
	}

	/// <summary>
	/// A scrollbar targeting a scrollable list tracks the list's position and moves the list when
	/// dragged or when the mouse wheel turns.
	/// </summary>
	[Fact]
	public void scrollbarFollowsListAndScrollsItByDragAndWheel()
	{
		Scene.gui();
		SimpleGUIContainer c = list(12, false, k => { k.scrollable = true; k.enableSelection = false; });
		SimpleScrollbar bar = Scene.element<SimpleScrollbar>("Bar", v(0.6f, 0.5f), v(0.3f, 6f));
		bar.targetContainer = c;
		bar.sliderSize = v(0.3f, 0.3f);
		bar.gameObject.AddComponent<Rec>();
		on(bar);
		Host.frame();
		// Both elements are shown after the first frame, and then one more frame runs before the
		// positions are read.
		c.show(true);
		bar.show(true);
		Host.frame();
		Assert.Equal(c.minY, c.transform.position.y, 3);
		Assert.Equal(1f, bar.elemFloat);
		// Dragging the thumb to the bottom of the screen sends the list to maxY and the bar to 0,
		// so a bar value of 1 matches minY and 0 matches maxY.
		Scene.drag(bar.r.getCenter(), new Vector2(bar.r.getCenter().x, 0f));
		Assert.Equal(c.maxY, c.transform.position.y, 3);
		Assert.Equal(0f, bar.elemFloat, 3);
		Assert.NotEmpty(rec(bar).states);
		// The wheel only acts with the pointer over the list; half a turn puts the list midway
		// between minY and maxY and the bar at 0.5.
		Host.mousePosition = c.r.getCenter();
		flick("Mouse ScrollWheel", 0.5f);
		Assert.Equal((c.minY + c.maxY) / 2, c.transform.position.y, 2);
		Assert.Equal(0.5f, bar.elemFloat, 2);
		noErrors();
	}

	/// <summary>
	/// The container builds its background and hilight quads and an AudioSource from its settings,
	/// creates pooled rows from the prefab and reuses them after a reset.
	/// </summary>
	[Fact]
	public void containerBuildsBackgroundHilightAndPoolsRows()
	{
		Scene.gui();
		SimpleQuad p = Scene.make("RowPrefab").AddComponent<SimpleQuad>();
		p.size = v(2f, 0.5f);
		p.mat = Scene.blankMaterial();
		p.anchorPoint = SimpleGUIElement.AnchorPoint.UPPER_LEFT;
		SimpleGUIContainer c = list(0, false, k => { k.showBackground = true; k.matBackground = k.matHilight = Scene.blankMaterial(); k.clipSelect = AudioClip.Create("click", 10, 1, 44100, false, false); k.prefabPoolGuiElement = p.gameObject; });
		Host.frame();
		Assert.NotNull(c.transform.Find("ContainerBackground").GetComponent<SimpleQuad>());
		Assert.NotNull(c.transform.Find("ContainerHilight").GetComponent<SimpleQuad>());
		Assert.False(c.GetComponent<AudioSource>().playOnAwake);
		// Each call returns a new pool element here, and the loop gives them orders 0 to 2 so
		// layout stacks them.
		for (int i = 0; i < 3; i++) c.getGuiPoolElement().containerOrder = i;
		c.layout();
		Assert.Equal(3, c.getGuiObjectPool().Count);
		Assert.Equal(rowRect(c, 0).bottom - 14.4f, rowRect(c, 1).getUpperLeft().y, 1);
		Assert.Equal(rowRect(c, 0).left, rowRect(c, 2).left, 1);
		// The reset empties the child list but keeps the pool, leaving every pooled object
		// inactive.
		c.resetGuiPool();
		Assert.Empty(c.getChildren());
		Assert.All(c.getGuiObjectPool(), e => Assert.False(e.obj.activeSelf));
		// After the reset this call reuses a pooled object, so the pool count stays at 3.
		c.getGuiPoolElement();
		Assert.Equal(3, c.getGuiObjectPool().Count);
		noErrors();
	}

	/// <summary>
	/// Checks where rows go in each LayoutMode: a centred column, a row, a grid that wraps after
	/// two cells, and fixed cells.
	/// </summary>
	[Fact]
	public void layoutModesPlaceColumnRowGridAndFixedCells()
	{
		Scene.gui();
		SimpleGUIContainer c = list(3, false, k => k.layoutAlignCenter = true);
		// Row 1 is made narrower so that centring and fixed pitches can be told apart from plain
		// stacking.
		c.GetComponentsInChildren<SimpleQuad>()[1].size = v(1f, 0.5f);
		Host.frame();
		c.show(true);
		Assert.Equal(rowRect(c, 0).getCenter().x, rowRect(c, 1).getCenter().x, 1);
		Assert.Equal(rowRect(c, 0).bottom - 14.4f, rowRect(c, 1).getUpperLeft().y, 1);
		// In HORIZONTAL mode rows sit side by side with equal tops, each starting a fixed gap
		// after the previous row's right edge.
		c.layoutMode = SimpleGUIContainer.LayoutMode.HORIZONTAL;
		c.layoutAlignCenter = false;
		c.layout();
		Assert.Equal(rowRect(c, 0).left + rowRect(c, 0).width + 25.6f, rowRect(c, 1).left, 1);
		Assert.Equal(rowRect(c, 0).getUpperLeft().y, rowRect(c, 2).getUpperLeft().y, 1);
		// GRID mode keeps row 1 beside row 0 and wraps row 2 under row 0.
		c.layoutMode = SimpleGUIContainer.LayoutMode.GRID;
		c.layout();
		Assert.Equal(rowRect(c, 0).left + rowRect(c, 0).width + 25.6f, rowRect(c, 1).left, 1);
		Assert.Equal(rowRect(c, 0).left, rowRect(c, 2).left, 1);
		Assert.Equal(rowRect(c, 0).bottom - 14.4f, rowRect(c, 2).getUpperLeft().y, 1);
		// With padding (0.2, 0.1), FIXED mode places cells on a fixed pitch, 256 px across and 72
		// px down, whatever size each row has.
		c.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		c.vRelPadding = v(0.2f, 0.1f);
		c.layout();
		Assert.Equal(rowRect(c, 0).left + 256f, rowRect(c, 1).left, 1);
		Assert.Equal(rowRect(c, 0).getUpperLeft().y - 72f, rowRect(c, 2).getUpperLeft().y, 1);
		// the scroll range reaches the bottom of the part-filled last row
		Assert.Equal(c.layoutStartY - (row(c, 2).transform.position.y - row(c, 2).size.y), c.layoutSizeY, 3);
		noErrors();
	}

	/// <summary>
	/// Hiding and showing a container carries its children along and calls the listener's pre and
	/// post hooks in order.
	/// </summary>
	[Fact]
	public void containerShowAndHideTakeChildrenAndTellListener()
	{
		Scene.gui();
		Listen l = new Listen();
		SimpleGUIContainer c = list(2, true);
		Host.frame();
		// The listener is attached after the startup frame, so only the hide and show below are
		// recorded.
		c.setContainerListener(l);
		c.hide(true);
		Assert.False(row(c, 0).isEnabled || row(c, 1).getMeshRenderer().enabled);
		c.show(true);
		Assert.True(row(c, 0).isEnabled && row(c, 1).getMeshRenderer().enabled);
		Assert.Equal(new[] { "preHide", "preShow", "postShow" }, l.calls);
		// a hide effect takes over the hiding of the children
		c.effectHide = c.gameObject.AddComponent<GUIEffect>();
		c.hide(false);
		Assert.False(c.isEnabled);
		Assert.True(row(c, 0).isEnabled);
		noErrors();
	}

	/// <summary>
	/// Selecting a row moves and sizes the hilight, plays the select clip at most once within a
	/// short interval, and reports each change; an index out of range clears the selection.
	/// </summary>
	[Fact]
	public void selectionMovesHilightTellsListenerAndClicksAtMostEveryFifthSecond()
	{
		Scene.gui();
		Listen l = new Listen();
		SimpleGUIContainer c = list(3, false, k => { k.anchorPoint = SimpleGUIElement.AnchorPoint.UPPER_LEFT; k.matHilight = Scene.blankMaterial(); k.clipSelect = AudioClip.Create("click", 10, 1, 44100, false, false); });
		c.GetComponentsInChildren<SimpleQuad>()[1].size = v(1f, 1f);
		Host.frame();
		c.show(true);
		float y = c.transform.position.y;
		c.show(true);	// a second layout does not shift the list by its own size
		Assert.Equal(y, c.transform.position.y, 3);
		c.setContainerListener(l);
		Host.frames(15);
		SimpleQuad hi = c.transform.Find("ContainerHilight").GetComponent<SimpleQuad>();
		AudioSource src = c.GetComponent<AudioSource>();
		// Fifteen frames have passed, so this selection plays the clip; the hilight takes row 0's
		// width, the selected row's height and the selected row's top.
		c.setSelection(1);
		Assert.Same(row(c, 1), c.getSelection());
		Assert.True(hi.isEnabled && src.isPlaying);
		Assert.Equal(rowRect(c, 0).width, hi.r.width, 1);
		Assert.Equal(rowRect(c, 1).height, hi.r.height, 1);
		Assert.Equal(rowRect(c, 1).getUpperLeft().y, hi.r.getUpperLeft().y, 1);
		// The clip is stopped so the next selection, made right away, can show that the sound is
		// not played again.
		src.Stop();
		c.setSelection(2);
		Assert.False(src.isPlaying);
		// Index 3 is past the last row, so the selection clears, the hilight hides and the
		// listener receives -1.
		c.setSelection(3);
		Assert.Null(c.getSelection());
		Assert.False(hi.isEnabled);
		Assert.Equal(new[] { "sel1", "sel2", "sel-1" }, l.calls);
		noErrors();
	}

	/// <summary>
	/// With deselectOnSameSelection set, clicking the selected row again, or clicking below the
	/// rows, clears the selection; the 15-frame waits keep the clicks apart.
	/// </summary>
	[Fact]
	public void tapSelectsRowAndTapAgainOrBesideRowsDeselects()
	{
		Scene.gui();
		SimpleGUIContainer c = list(3, false, k => k.deselectOnSameSelection = true);
		Host.frame();
		c.show(true);
		Scene.click(rowRect(c, 1).getCenter());
		Assert.Equal(1, c.getSelectionIndex());
		Host.frames(15);
		Scene.click(rowRect(c, 1).getCenter());
		Assert.Null(c.getSelection());
		Host.frames(15);
		Scene.click(rowRect(c, 2).getCenter());
		Assert.Equal(2, c.getSelectionIndex());
		Host.frames(15);
		Scene.click(new Vector2(c.r.getCenter().x, c.r.bottom + 20f));
		Assert.Null(c.getSelection());
		noErrors();
	}

	/// <summary>
	/// Rows with BtnSetActiveChild select themselves on click. The active row starts white and its
	/// red channel later falls between 0.6 and 0.9, while the other rows turn grey.
	/// </summary>
	[Fact]
	public void tabClickMakesItTheActivePulsingChild()
	{
		Scene.gui();
		SimpleGUIContainer c = list(3, true, k => k.layoutMode = SimpleGUIContainer.LayoutMode.HORIZONTAL);
		foreach (SimplePushButton b in c.GetComponentsInChildren<SimplePushButton>()) b.gameObject.AddComponent<BtnSetActiveChild>().triggerSelect = true;
		Host.frame();
		c.show(true);
		Scene.click(rowRect(c, 0).getCenter());
		Assert.Equal(0, c.getSelectionIndex());
		Assert.Equal(Color.grey, row(c, 2).color);
		Host.frames(75);
		Assert.InRange(row(c, 0).color.r, 0.6f, 0.9f);
		Scene.click(rowRect(c, 1).getCenter());
		Assert.Equal(1, c.getSelectionIndex());
		Assert.Equal(Color.white, row(c, 1).color);
		Host.frames(75);
		Assert.InRange(row(c, 1).color.r, 0.6f, 0.9f);
		noErrors();
	}

	/// <summary>
	/// Dragging a scrollable list moves it and drops the selection, the list then eases to destPos,
	/// and repeated drags stop at maxY.
	/// </summary>
	[Fact]
	public void scrollableListFollowsDragWithinRangeAndDropsSelection()
	{
		Scene.gui();
		SimpleGUIContainer c = list(12, false, k => k.scrollable = true);
		Host.frame();
		c.show(true);
		c.setSelection(0);
		float y0 = c.transform.position.y;
		// The drag runs 520 px upward, and the assertions expect destPos to rise by 520 / 72 world
		// units.
		Vector2 from = new Vector2(c.r.getCenter().x, 100f), to = v(from.x, 620f);
		Scene.drag(from, to);
		Assert.True(c.transform.position.y > y0);
		Assert.Null(c.getSelection());
		Host.frames(150);
		Assert.Equal(c.destPos.y, c.transform.position.y, 1);
		Assert.Equal(y0 + 520f / 72f, c.destPos.y, 1);
		// Two more identical drags would go past the range, so the list settles at maxY.
		Scene.drag(from, to);
		Scene.drag(from, to);
		Host.frames(150);
		Assert.Equal(c.maxY, c.transform.position.y, 1);
		noErrors();
	}

	/// <summary>
	/// The stick steps the selection through the rows, the press button fires the selected row, and
	/// stepping past the last row moves the selection into containerNext.
	/// </summary>
	[Fact]
	public void gamepadStepsSelectionPressesItAndCrossesIntoNextList()
	{
		// The controller is set up before the GUI starts.
		InputTests.controller("Generic X-Box pad");
		Scene.gui();
		SimpleGUIContainer next = list(1);
		SimpleGUIContainer c = list(2, true, k => { k.controlAxis = CI.LStickY; k.controlBtnPress = CI.BtnDown; k.containerNext = next; });
		Host.frame();
		c.show(true);
		next.show(true);
		// The first flick selects row 0 from no selection, and the second selects row 1.
		flick("Vertical", -1f);
		Assert.Equal(0, c.getSelectionIndex());
		flick("Vertical", -1f);
		Assert.Equal(1, c.getSelectionIndex());
		press("Button0");
		Assert.Equal(new[] { BS.BTN_RELEASED }, rec(row(c, 1)).states);
		flick("Vertical", 1f);
		Assert.Equal(0, c.getSelectionIndex());
		// From row 0 the second downward flick passes the last row, so c loses its selection and
		// next selects its row 0.
		flick("Vertical", -1f);
		flick("Vertical", -1f);
		Assert.Null(c.getSelection());
		Assert.Equal(0, next.getSelectionIndex());
		noErrors();
	}

	/// <summary>
	/// The mouse listener gets enter and hover on the first frame inside the list, hover on every
	/// frame after that, and leave on the first frame outside.
	/// </summary>
	[Fact]
	public void mouseOverListIsForwardedToMouseListener()
	{
		Scene.gui();
		Listen l = new Listen();
		SimpleGUIContainer c = list(1);
		Host.frame();
		c.show(true);
		c.setContainerMouseListener(l);
		Host.mousePosition = c.r.getCenter();
		Host.frames(2);
		Host.mousePosition = Vector2.zero;
		Host.frame();
		Assert.Equal(new[] { "enter", "hover", "hover", "leave" }, l.calls);
		noErrors();
	}

	/// <summary>
	/// A quad's size follows the screen's aspect, or the screen itself when sizeIsScreenRel is set,
	/// and the parametric mesh scales crop the quad from one side along with its UVs.
	/// </summary>
	[Fact]
	public void quadSizeFollowsAspectOrScreenAndCropsForPartialFill()
	{
		// The screen size is set before the GUI starts so the sizes computed at startup use it.
		Host.setScreenSize(1024, 768);
		Scene.gui();
		SimpleQuad q = on(Scene.element<SimpleQuad>("Q", v(0.5f, 0.5f), v(2f, 1f)));
		SimpleQuad s = Scene.element<SimpleQuad>("S", v(0.5f, 0.2f), v(0f, 0.1f));
		s.sizeIsScreenRel = true;
		on(s);
		Host.frame();
		Assert.True(v(1.6f, 0.8f) == q.size);
		Assert.True(v(1f, 1f) == s.size);
		float left = q.r.left, right = q.r.left + q.r.width, w = q.r.width;
		// Scaling x by half keeps the left edge, halves the width and brings uv[2].x down to 0.5.
		q.meshScaleParametric(v(0.5f, 1f));
		Assert.Equal(left, q.r.left, 1);
		Assert.Equal(w / 2, q.r.width, 1);
		Assert.Equal(0.5f, q.myUv[2].x, 3);
		// The left-to-right variant keeps the right edge instead and moves uv[0].x to 0.5.
		q.meshScaleParametricLeftToRight(v(0.5f, 1f));
		Assert.Equal(right, q.r.left + q.r.width, 1);
		Assert.Equal(w / 2, q.r.width, 1);
		Assert.Equal(0.5f, q.myUv[0].x, 3);
		noErrors();
	}

	/// <summary>
	/// A long text is wrapped by autoSplitLineLength into both the text mesh and its shadow; the
	/// shadow stays black but takes on the text's alpha.
	/// </summary>
	[Fact]
	public void labelWrapsTextAndShadowStaysBlackWithTextAlpha()
	{
		// The device generation is set before the GUI starts.
		GameMgr.DEVICE_GEN = GameMgr.DEVICE_GEN3;
		Scene.gui();
		SimpleQuad q = on(Scene.element<SimpleQuad>("Q", v(0.5f, 0.5f), v(2f, 1f), null, "x"));
		Host.frame();
		SimpleText t = q.textLabel;
		t.autoSplitLineLength = 10;
		t.setText("one two three four");
		TextMesh[] meshes = t.GetComponentsInChildren<TextMesh>(true);
		Assert.Equal(2, meshes.Length);
		// Both meshes must hold the same wrapped text, with a space and a newline after every
		// line.
		Assert.All(meshes, m => Assert.Equal("one two \nthree \nfour \n", m.text));
		t.setTextColor(Color.grey);
		t.setTextAlpha(0.5f);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), meshes[0].GetComponent<MeshRenderer>().material.color);
		Assert.Equal(new Color(0f, 0f, 0f, 0.5f), meshes[1].GetComponent<MeshRenderer>().material.color);
		noErrors();
	}

	/// <summary>
	/// Dragging a MoveableButton saves its new relative position under the two option keys, and
	/// showing it again moves it back to the saved place.
	/// </summary>
	[Fact]
	public void movedHudButtonSavesItsPlaceAndShowRestoresIt()
	{
		Scene.gui();
		MoveableButton b = Scene.element<MoveableButton>("BtnJump", v(0.8f, 0.7f), v(1f, 1f));
		BtnCustomizeButtonPos h = b.gameObject.AddComponent<BtnCustomizeButtonPos>();
		h.optionXPos = "BtnJumpX";
		h.optionYPos = "BtnJumpY";
		on(b);
		Host.frame();
		Vector2 p = b.r.getCenter();
		// Moving 128 px left and 72 px up takes 0.1 off each saved coordinate, so relative y grows
		// downward.
		Scene.drag(p, p + v(-128f, 72f));
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("BtnJumpX"), 3);
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("BtnJumpY"), 3);
		Assert.Equal(p.x - 128f, b.r.getCenter().x, 1);
		// Moves the button elsewhere so the hide and show below must restore the saved (0.7, 0.6).
		b.setPositionGuiRelative(v(0.1f, 0.1f));
		b.hide(true);
		b.show(true);
		Assert.True(v(0.7f, 0.6f) == b.relPos);
		noErrors();
	}

	/// <summary>
	/// A BtnSwipeContainer slides in on a central upward swipe, makes itself and its rows modal,
	/// slides out on a central downward swipe, and gives up the modal lock when hidden by other
	/// means.
	/// </summary>
	[Fact]
	public void swipeUpShowsPanelModallyAndSwipeDownHidesIt()
	{
		Scene.gui();
		Scene.game();
		Vector2 hidden = v(0.3f, 0.95f), shown = v(0.3f, 0.5f);
		SimpleGUIContainer c = list(2, true, k =>
		{
			k.relPos = hidden;
			BtnSwipeContainer s = k.gameObject.AddComponent<BtnSwipeContainer>();
			s.posHidden = hidden;
			s.posShown = shown;
			s.pauseWhenShown = true;
		});
		BtnSwipeContainer swipe = c.GetComponent<BtnSwipeContainer>();
		Host.frame();
		c.show(true);
		// Thirty frames after the swipe the container must sit exactly at posShown.
		Scene.drag(v(640f, 100f), v(640f, 400f));
		Host.frames(30);
		Assert.True(shown == c.relPos);
		Assert.True(gui.isModalElement(swipe) && gui.isModalElement(row(c, 1)));
		// A downward swipe at x 100 leaves the panel shown, while the same swipe at x 640 hides
		// it.
		Scene.drag(v(100f, 400f), v(100f, 100f));
		Host.frames(30);
		Assert.True(shown == c.relPos);
		Scene.drag(v(640f, 400f), v(640f, 100f));
		Host.frames(30);
		Assert.True(hidden == c.relPos);
		Assert.False(gui.isModalElement(swipe));
		// hidden by something else while modal: the lock is dropped
		Scene.drag(v(640f, 100f), v(640f, 400f));
		c.hide(true);
		Host.frame();
		Assert.False(gui.isModalElement(swipe));
		noErrors();
	}

	/// <summary>
	/// Holding Start shows the panel, the stick selects a row, and the press button fires that row
	/// and hides the panel.
	/// </summary>
	[Fact]
	public void gamepadShowsPanelPressesItsSelectionAndHidesIt()
	{
		InputTests.controller("Generic X-Box pad");
		Scene.gui();
		Vector2 hidden = v(0.1f, 0.1f), shown = v(0.1f, 0.05f);
		SimpleGUIContainer c = list(2, true, k =>
		{
			BtnSwipeContainer s = k.gameObject.AddComponent<BtnSwipeContainer>();
			s.posHidden = hidden;
			s.posShown = shown;
			s.controlBtnShow = CI.BtnStart;
			s.controlAxisShow = CI.DpadY;
			s.controlAxis = CI.LStickY;
			s.controlBtnPress = CI.BtnDown;
		});
		Host.frame();
		c.show(true);
		// The buttons are held for 30 frames, long enough for the panel to reach posShown.
		press("Button11", 30);
		Assert.True(shown == c.relPos);
		flick("Vertical", -1f);
		Assert.Equal(0, c.getSelectionIndex());
		press("Button0", 30);
		Assert.Single(rec(row(c, 0)).states);
		Assert.True(hidden == c.relPos);
		// After Start shows the panel again, a flick on Axis8 leaves it back at posHidden.
		press("Button11", 30);
		flick("Axis8", 1f);
		Host.frames(30);
		Assert.True(hidden == c.relPos);
		noErrors();
	}

	/// <summary>
	/// FpsLook turns its target only for drags in its band and limits pitch.
	/// </summary>
	[Fact]
	public void fpsLookTurnsTargetByDragInItsBandAndClampsPitch()
	{
		Scene.gui();
		GameObject target = Scene.on(Scene.make("LookTarget"));
		FpsLook look = Scene.element<FpsLook>("Look", Vector2.zero, Vector2.zero);
		look.target = target;
		on(look);
		Host.frame();
		// This drag starts at y 100 and must not rotate the target at all.
		Scene.drag(v(400f, 100f), v(500f, 400f));
		Host.frames(30);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, target.transform.rotation), 1);
		// A drag of 100 px across and 450 px down must give yaw 40 and pitch 50, the pitch limit
		// the assertion expects.
		Scene.drag(v(400f, 600f), v(500f, 150f));
		Host.frames(30);
		Assert.True(Quaternion.Angle(Quaternion.Euler(50f, 40f, 0f), target.transform.rotation) < 0.5f);
		noErrors();
	}
}
