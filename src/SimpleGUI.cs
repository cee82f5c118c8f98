using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The GUI root. Owns the orthographic GUI camera, initializes the elements below it, keeps the
/// registered elements, dispatches mouse / key / touch / controller / swipe input to them (topmost
/// first), and shows and hides them by tag.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleGUI")]
public class SimpleGUI : MonoBehaviour
{
	public enum ScreenAspect
	{
		Aspect16x9,
		Aspect16x10,
		Aspect3x2,
		Aspect4x3
	}
	
	public enum TextStyle
	{
		TextStyle1,
		TextStyle2,
		TextStyle3
	}
	
	public static SimpleGUI instance;
	public static float ORTHO_SIZE = 5f;
	public static ScreenAspect aspect;
	protected static float[] aspectRatios = { 16f / 9f, 16f / 10f, 3f / 2f, 4f / 3f };
	
	// A release within TAP_TIME seconds and TAP_DISTANCE screen heights of the press is a tap.
	public static float TAP_TIME = 0.3f;
	public static float TAP_DISTANCE = 0.05f;
	
	public GameObject[] textPrefabs;		// index = (int)TextStyle
	public float timeDeltaReal;				// frame time, unaffected by Time.timeScale
	
	protected static Action guiInitCallback;
	protected bool guiInitialized;
	protected Camera guiCamera;
	protected float timeLastUpdate;
	
	protected List<SimpleGUIElement> listElements = new List<SimpleGUIElement>();
	protected List<SimpleGUIElement> listInput = new List<SimpleGUIElement>();
	protected List<SimpleGUIElement> listSwipe = new List<SimpleGUIElement>();
	protected List<SimpleGUIElement> listModal;
	protected int eventBoundsCount;
	
	// mouse
	protected SimpleGUIElement elemMouseActive;
	protected SimpleGUIElement elemHover;
	protected SimpleGUIElement elemLastTap;
	protected Vector2 posMouseDown;
	protected Vector2 posMouseLast;
	protected float timeMouseDown;
	protected float timeLastTap;
	
	// touch, by finger id
	protected SimpleGUIElement[] touchActive = new SimpleGUIElement[InputHandler.MAX_TOUCHES];
	protected Vector2[] touchStart = new Vector2[InputHandler.MAX_TOUCHES];
	
	#region Set-up
	void Awake()
	{
		instance = this;
		
		Camera[] cams = GetComponentsInChildren<Camera>(true);
		if (cams.Length > 0) guiCamera = cams[0];
		else guiCamera = gameObject.AddComponent<Camera>();
		guiCamera.orthographic = true;
		guiCamera.orthographicSize = ORTHO_SIZE;
		
		// the listed aspect nearest to the screen's
		float ratio = (float)Screen.width / (float)Screen.height;
		for (int i = 0; i < aspectRatios.Length; i++)
		{
			if (Mathf.Abs(ratio - aspectRatios[i]) < Mathf.Abs(ratio - aspectRatios[(int)aspect]))
			{
				aspect = (ScreenAspect)i;
			}
		}
	}
	
	void Start()
	{
		timeLastUpdate = Time.realtimeSinceStartup;
		
		InputHandler.init();
		new InputHandler();
		InputHandler.instance.listTouchHandlers.Add(processTouch);
		
		initElements(transform, null);
		// elements start hidden unless isEnabled
		foreach (SimpleGUIElement el in listElements.ToArray())
		{
			if (!el.isEnabled) el.onHide();
		}
		
		guiInitialized = true;
		if (guiInitCallback != null)
		{
			guiInitCallback();
		}
	}
	
	/// <summary>
	/// Runs init on every element under root (inactive ones too) except skip, then enters each
	/// initialized element in its parent element's listChildren.
	/// </summary>
	protected void initElements(Transform root, SimpleGUIElement skip)
	{
		SimpleGUIElement[] elements = root.GetComponentsInChildren<SimpleGUIElement>(true);
		foreach (SimpleGUIElement el in elements)
		{
			if (el != skip) el.init();
		}
		foreach (SimpleGUIElement el in elements)
		{
			SimpleGUIElement parent = el.getParent();
			if (el != skip && el.initialized && parent != null && !parent.listChildren.Contains(el))
			{
				parent.listChildren.Add(el);
			}
		}
	}
	
	/// <summary> callback runs once the GUI is built (at once if it already is). </summary>
	public static void setGuiInitCallback(Action callback)
	{
		guiInitCallback = callback;
		if (instance != null && instance.guiInitialized)
		{
			callback();
		}
	}
	
	void Update()
	{
		timeDeltaReal = Time.realtimeSinceStartup - timeLastUpdate;
		timeLastUpdate = Time.realtimeSinceStartup;
		InputHandler.instance.onUpdate();
	}
	
	void OnGUI()
	{
		InputHandler.instance.onGuiUpdate();
	}
	
	public Camera getCamera()
	{
		return guiCamera;
	}
	
	public GameObject getTextPrefab(TextStyle style)
	{
		return textPrefabs[(int)style];
	}
	
	/// <summary> Puts an object made at run time on the GUI layer. </summary>
	public void notifyGuiObject(GameObject obj)
	{
		GameUtil.setLayerRecursively(obj, gameObject.layer);
	}
	#endregion
	
	#region Elements
	/// <summary> Registers the element (receiving input), and initializes the elements below it. </summary>
	public void addElement(SimpleGUIElement el)
	{
		addElement(el, true);
		initElements(el.transform, el);
	}
	
	public void addElement(SimpleGUIElement el, bool receivesInput)
	{
		if (!listElements.Contains(el))
		{
			listElements.Add(el);
		}
		if (receivesInput && !listInput.Contains(el))
		{
			listInput.Add(el);
		}
	}
	
	/// <summary> The element receives the swipes (processSwipe). </summary>
	public void addSwipeEventElement(SimpleGUIElement el)
	{
		if (!listSwipe.Contains(el))
		{
			listSwipe.Add(el);
		}
	}
	
	/// <summary> While set, only these elements get input. </summary>
	public void setModalElements(List<SimpleGUIElement> elements)
	{
		listModal = elements;
	}
	
	public bool isModalElement(SimpleGUIElement el)
	{
		return listModal != null && listModal.Contains(el);
	}
	
	public void clearModal()
	{
		listModal = null;
	}
	
	public bool isMouseOver(SimpleGUIElement el)
	{
		return el.isEnabled && el.isInBounds(Input.mousePosition, 0);
	}
	#endregion
	
	#region Tags
	// An untagged element takes the tag of the nearest tagged element above it.
	protected static string getTag(SimpleGUIElement el)
	{
		for (SimpleGUIElement e = el; e != null; e = e.getParent())
		{
			if (e.tag != "Untagged") return e.tag;
		}
		return "Untagged";
	}
	
	/// <summary>
	/// Shows (or hides, if shown) each selected element, except those whose selected parent shows or
	/// hides them with itself (its children and its label).
	/// </summary>
	protected void setVisible(List<string> tags, bool inTags, bool show)
	{
		foreach (SimpleGUIElement el in listElements.ToArray())
		{
			if (el == null || !isSelected(el, tags, inTags)) continue;
			SimpleGUIElement parent = el.getParent();
			if (parent != null && isSelected(parent, tags, inTags) && (parent.listChildren.Contains(el) || parent.textLabel == el)) continue;
			if (show) el.show(true);
			else if (el.isEnabled) el.hide(true);
		}
	}
	
	// selected: every element when tags is null, else those whose tag is (inTags) or is not in tags
	protected static bool isSelected(SimpleGUIElement el, List<string> tags, bool inTags)
	{
		return tags == null || tags.Contains(getTag(el)) == inTags;
	}
	
	public void showOnlyElementsWithTag(string tag)
	{
		showOnlyElementsWithTags(new List<string> { tag });
	}
	
	public void showOnlyElementsWithTags(params string[] tags)
	{
		showOnlyElementsWithTags(new List<string>(tags));
	}
	
	public void showOnlyElementsWithTags(List<string> tags)
	{
		setVisible(tags, false, false);
		setVisible(tags, true, true);
	}
	
	public void showElementsWithTag(string tag)
	{
		setVisible(new List<string> { tag }, true, true);
	}
	
	public void hideElementsWithTag(string tag)
	{
		setVisible(new List<string> { tag }, true, false);
	}
	
	public void hideAllElements()
	{
		setVisible(null, true, false);
	}
	#endregion
	
	#region Input
	/// <summary>
	/// Input order: negative guiLayers first (FpsLook's -1 has "precedence over all normal gui
	/// elements"; lower before higher), then higher layers before lower; in a layer, the later
	/// registered (children after their parents) first.
	/// </summary>
	protected static int inputRank(SimpleGUIElement el)
	{
		if (el.guiLayer < 0) return 10000 - el.guiLayer;
		return el.guiLayer;
	}
	
	// topmost first
	protected static int compareInputRank(SimpleGUIElement a, SimpleGUIElement b)
	{
		return inputRank(b).CompareTo(inputRank(a));
	}
	
	protected bool isCandidate(SimpleGUIElement el)
	{
		return el != null && el.isEnabled && el.gameObject.activeInHierarchy && (listModal == null || listModal.Contains(el));
	}
	
	/// <summary> The elements that may take input now, topmost first. </summary>
	protected List<SimpleGUIElement> getCandidates()
	{
		List<SimpleGUIElement> list = new List<SimpleGUIElement>();
		for (int i = listInput.Count - 1; i >= 0; i--)
		{
			if (isCandidate(listInput[i])) list.Add(listInput[i]);
		}
		Util.InsertionSort(list, compareInputRank);
		return list;
	}
	
	protected SimpleGUIElement getElementAt(List<SimpleGUIElement> candidates, Vector2 pos, int fingerId)
	{
		foreach (SimpleGUIElement el in candidates)
		{
			if (el.isInBounds(pos, fingerId)) return el;
		}
		return null;
	}
	
	/// <summary> A press-release longer than a tap is a swipe; the first swipe element that consumes it ends it. </summary>
	protected void offerSwipe(Vector2 posStart, Vector2 posEnd)
	{
		if (Vector2.Distance(posStart, posEnd) < Screen.height * TAP_DISTANCE) return;
		foreach (SimpleGUIElement el in listSwipe.ToArray())
		{
			if ((listModal == null || listModal.Contains(el)) && el.processSwipe(posStart, posEnd)) return;
		}
	}
	
	/// <summary> Starts a new input event: it goes to one element, the topmost in bounds. </summary>
	public void resetEventBoundsCount()
	{
		eventBoundsCount = 0;
	}
	
	/// <summary> Mouse, hover and keys (InputMode.MOUSE_AND_KEY); the mouse is finger 0. </summary>
	public void processMouseAndKey()
	{
		Vector2 pos = Input.mousePosition;
		float now = Time.realtimeSinceStartup;
		List<SimpleGUIElement> candidates = getCandidates();
		SimpleGUIElement over = getElementAt(candidates, pos, 0);
		
		if (over != elemHover)
		{
			if (elemHover != null) elemHover.onMouseLeave();
			elemHover = over;
			if (over != null) over.onMouseEnter();
		}
		if (over != null) over.onMouseHover();
		foreach (SimpleGUIElement el in candidates)
		{
			el.processMouseAndKey();
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			posMouseDown = pos;
			timeMouseDown = now;
			elemMouseActive = over;
			if (over != null) over.processActivated(pos, 0);
		}
		else if (Input.GetMouseButton(0) && elemMouseActive != null)
		{
			if (!isCandidate(elemMouseActive) || !elemMouseActive.isInBounds(pos, 0))
			{
				elemMouseActive.processDeactivated(pos, 0);
				elemMouseActive = null;
			}
			else
			{
				elemMouseActive.processActiveContinued(pos, pos - posMouseLast, 0);
			}
		}
		posMouseLast = pos;
		
		if (Input.GetMouseButtonUp(0))
		{
			bool tap = now - timeMouseDown < TAP_TIME && Vector2.Distance(posMouseDown, pos) < Screen.height * TAP_DISTANCE;
			if (elemMouseActive != null)
			{
				SimpleGUIElement el = elemMouseActive;
				elemMouseActive = null;
				el.processReleased(pos, 0);
				if (tap && el == elemLastTap && now - timeLastTap < TAP_TIME)
				{
					elemLastTap = null;
					el.processDoubleTap(pos, 0);
				}
				else if (tap)
				{
					elemLastTap = el;
					timeLastTap = now;
					el.processSingleTap(pos, 0);
				}
			}
			offerSwipe(posMouseDown, pos);
		}
		
		// Buttons with an inputKey: key down presses, key up releases.
		foreach (SimpleGUIElement el in listInput.ToArray())
		{
			SimpleButton btn = el as SimpleButton;
			if (btn == null || btn.inputKey == KeyCode.None) continue;
			if (Input.GetKeyDown(btn.inputKey) && isCandidate(btn))
			{
				btn.processActivated(btn.getCurrentScreenPos(), 0);
			}
			else if (Input.GetKeyUp(btn.inputKey) && btn.btnState == SimpleButton.ButtonState.BTN_ACTIVATED)
			{
				btn.processReleased(btn.getCurrentScreenPos(), 0);
			}
		}
	}
	
	/// <summary>
	/// Touch handler (InputMode.TOUCH / TOUCH_SIMULATE). A press goes to the topmost element in
	/// bounds, if no element took this event yet; moves and the release go to that element.
	/// </summary>
	public void processTouch(Vector2 pos, TouchPhase phase, int fingerId, int tapCount, Vector2 posDelta)
	{
		SimpleGUIElement el = touchActive[fingerId];
		if (phase == TouchPhase.Began)
		{
			touchStart[fingerId] = pos;
			touchActive[fingerId] = null;
			if (eventBoundsCount > 0) return;
			el = getElementAt(getCandidates(), pos, fingerId);
			if (el != null)
			{
				eventBoundsCount++;
				touchActive[fingerId] = el;
				el.processActivated(pos, fingerId);
			}
		}
		else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
		{
			touchActive[fingerId] = null;
			if (el != null)
			{
				el.processReleased(pos, fingerId);
				if (tapCount == 1) el.processSingleTap(pos, fingerId);
				else if (tapCount == 2) el.processDoubleTap(pos, fingerId);
			}
			offerSwipe(touchStart[fingerId], pos);
		}
		else if (el != null)
		{
			if (!isCandidate(el) || !el.isInBounds(pos, fingerId))
			{
				touchActive[fingerId] = null;
				el.processDeactivated(pos, fingerId);
			}
			else
			{
				el.processActiveContinued(pos, posDelta, fingerId);
			}
		}
	}
	
	/// <summary> The Back key (Escape) presses the buttons bound to Escape. </summary>
	public void processTouchButtonSpecial()
	{
		if (!Input.GetKeyDown(KeyCode.Escape)) return;
		foreach (SimpleGUIElement el in getCandidates())
		{
			SimpleButton btn = el as SimpleButton;
			if (btn != null && btn.inputKey == KeyCode.Escape) btn.simulatePress();
		}
	}
	
	/// <summary> Controller input (InputMode.CONTROLLER) to the input elements and the swipe elements. </summary>
	public void processController()
	{
		foreach (SimpleGUIElement el in getCandidates())
		{
			el.processController();
		}
		foreach (SimpleGUIElement el in listSwipe.ToArray())
		{
			if (!listInput.Contains(el) && (listModal == null || listModal.Contains(el))) el.processController();
		}
	}
	#endregion
}
