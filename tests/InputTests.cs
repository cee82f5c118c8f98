/*
 * Tests InputHandler: how init picks an input mode per platform, how real and simulated touches
 * reach GUI buttons and lists, how a pad's platform and name choose a controller type and Input
 * Manager names, and how axis and button readings are shaped. The mode, platform, joystick list
 * and axes are all static on InputHandler, Application and Host, so every helper sets them before
 * the handler or GUI that reads them is built. The pad helper is one example: it calls controller,
 * overrides the platform, and only then constructs the InputHandler whose map the test reads.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GuiFrameworkTests;
using CI = InputHandler.ControllerInput;
using IM = InputHandler.InputMode;

public class InputTests : GameTest
{
	// Controller mode on a player that keeps the mode set before the GUI starts, with one pad attached.
	public static void controller(string pad)
	{
		Application.platform = RuntimePlatform.WebGLPlayer;
		InputHandler.inputMode = IM.CONTROLLER;
		// A one-element array, so the given name is the only joystick the handler can see.
		Host.joystickNames = new[] { pad };
	}

	/// <summary>
	/// Calls controller first and overwrites the platform after it, so the constructor sees the
	/// requested platform with CONTROLLER mode still set. Detection runs in the new InputHandler,
	/// which also sets the static InputHandler.controllerType that check reads afterwards.
	/// </summary>
	static Dictionary<CI, ControllerInputInfo> pad(RuntimePlatform platform, string name)
	{
		controller(name);
		Application.platform = platform;
		return new InputHandler().mapControllerInput;
	}

	static IM modeOn(RuntimePlatform p)
	{
		// init reads the platform, so it is set first. The mode is static and carries over from
		// call to call, which is why the WebGL case below sets it right before calling.
		Application.platform = p;
		InputHandler.init();
		return InputHandler.inputMode;
	}

	/// <summary>
	/// tapCount is 1 only on the Ended phase and 0 otherwise, so each fake touch counts as a single
	/// tap when it is released.
	/// </summary>
	static Touch touch(int id, Vector2 pos, TouchPhase phase) { return new Touch { fingerId = id, position = pos, phase = phase, tapCount = phase == TouchPhase.Ended ? 1 : 0 }; }

	[Fact]
	public void initPicksInputModeByPlatform()
	{
		Assert.Equal(IM.TOUCH, modeOn(RuntimePlatform.Android));
		Assert.Equal(IM.MOUSE_AND_KEY, modeOn(RuntimePlatform.WindowsPlayer));
		Assert.Equal(IM.TOUCH, modeOn(RuntimePlatform.IPhonePlayer));
		Assert.Equal(IM.MOUSE_AND_KEY, modeOn(RuntimePlatform.OSXPlayer));
		// The Android call just before left MOUSE_AND_KEY in place. CONTROLLER is set here so the
		// next assert shows WebGL keeping a preset mode, while Linux after it still picks its own.
		InputHandler.inputMode = IM.CONTROLLER;
		Assert.Equal(IM.CONTROLLER, modeOn(RuntimePlatform.WebGLPlayer));
		Assert.Equal(IM.MOUSE_AND_KEY, modeOn(RuntimePlatform.LinuxPlayer));
		// editor-only branch: the editor plays with mouse and keys whatever the target
		Application.isEditor = true;
		// Without the editor flag Android gave TOUCH above.
		Assert.Equal(IM.MOUSE_AND_KEY, modeOn(RuntimePlatform.Android));
	}

	[Fact]
	public void touchesReachTopmostButtonEachAndBackKeyPressesEscapeButtons()
	{
		Application.platform = RuntimePlatform.Android;
		Scene.gui();
		// Under and Top share one position. Top sits on guiLayer 1, so only one of the two
		// overlapping buttons should be hit.
		SimplePushButton under = on(button("Under", v(0.3f, 0.5f)));
		SimplePushButton top = button("Top", v(0.3f, 0.5f));
		top.guiLayer = 1;
		// Escape is the key Unity reports for the Android back button, so this binds Top to it.
		top.inputKey = KeyCode.Escape;
		on(top);
		SimplePushButton other = on(button("Other", v(0.7f, 0.5f)));
		// A first frame lays the buttons out before their rects r are read for touch positions.
		Host.frame();
		// Each frame carries two fingers (ids 0 and 1) in the same phase, one on Top and one on
		// Other, to show that simultaneous touches each reach their own button.
		foreach (TouchPhase ph in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Host.touches.Clear();
			Host.touches.Add(touch(0, top.r.getCenter(), ph));
			Host.touches.Add(touch(1, other.r.getCenter(), ph));
			Host.frame();
		}
		// Touches are cleared so the key frame below carries no touch.
		Host.touches.Clear();
		Assert.Single(rec(top).states);
		Assert.Single(rec(other).states);
		Assert.Empty(rec(under).states);
		key(KeyCode.Escape);
		// The back key adds a second recorded state to Top only.
		Assert.Equal(2, rec(top).states.Count);
		noErrors();
	}

	[Fact]
	public void simulatedTouchTapsOnlyOnShortStillClicks()
	{
		Application.platform = RuntimePlatform.WebGLPlayer;
		// In this mode mouse presses are treated as touches, so the mouse helper below drives
		// taps.
		InputHandler.inputMode = IM.TOUCH_SIMULATE;
		Scene.gui();
		SimpleGUIContainer c = list(3, false, k => k.resetSelectionOnScroll = false);
		Host.frame();
		c.show(true);
		Scene.click(rowRect(c, 0).getCenter());
		Assert.Equal(0, c.getSelectionIndex());
		// held 0.32 s, or moved 37 px (over 5% of the height): no tap
		mouse(rowRect(c, 1).getCenter(), true, 16);
		mouse(rowRect(c, 1).getCenter(), false);
		mouse(rowRect(c, 1).getCenter(), true);
		mouse(rowRect(c, 1).getCenter() + v(37f, 0f), false);
		Assert.Equal(0, c.getSelectionIndex());
		mouse(rowRect(c, 1).getCenter(), true);
		// This press is short and the 30 px move stays under the limit that 37 px crosses, so it
		// counts as a tap and selects row 1.
		mouse(rowRect(c, 1).getCenter() + v(30f, 0f), false);
		Assert.Equal(1, c.getSelectionIndex());
		noErrors();
	}

	[Fact]
	public void padIsDetectedByPlatformOrNameAndMapsToInputManagerNames()
	{
		// On Windows an empty pad name still gives WindowsXBox, so detection there depends on the
		// platform alone.
		check(RuntimePlatform.WindowsPlayer, "", InputHandler.InputControllerType.WindowsXBox,
			"Horizontal Vertical Axis4 Axis5 Axis6 Axis7 Axis9 Axis10 Button4 Button5 Button3 Button0 Button2 Button1 Button6 Button7 Button8 Button9");
		// On Android the same layout is not assumed: the type, and with it a different axis and
		// button order, follows the pad's name.
		check(RuntimePlatform.Android, "Generic X-Box pad", InputHandler.InputControllerType.AndroidXBox,
			"Horizontal Vertical Axis4 Axis5 Axis7 Axis8 Axis3 Axis6 Button6 Button7 Button4 Button0 Button3 Button1 Button10 Button11 Button13 Button14");
		// The thirteenth entry is "Unknown" itself: this pad maps no Input Manager name to that
		// input.
		check(RuntimePlatform.Android, "NVIDIA_Joypad", InputHandler.InputControllerType.ProjectShield,
			"Horizontal Vertical Axis3 Axis4 Axis5 Axis6 Axis7 Axis8 Button6 Button7 Button4 Button0 Button3 Button1 Unknown Button11 Button13 Button14");
		// an unknown pad, or none at all: each input keeps its own name
		Assert.Equal("BtnStart", pad(RuntimePlatform.Android, "Moga")[CI.BtnStart].inputName);
		Assert.Equal(InputHandler.InputControllerType.None, InputHandler.controllerType);
		Host.joystickNames = new string[0];	// still controller mode on Android
		Assert.Equal("LStickX", new InputHandler().mapControllerInput[CI.LStickX].inputName);
	}

	// Each pad input gets its Input Manager name (the extra buttons "Unknown"); the first eight are axes.
	static void check(RuntimePlatform platform, string name, InputHandler.InputControllerType type, string names)
	{
		// Each mapped name is compared, by its offset from LStickX, with the space-separated list.
		// For example, the eighteen names above cover offsets 0 to 17, and every id from offset 18
		// up to Touchpanel must read "Unknown".
		Dictionary<CI, ControllerInputInfo> map = pad(platform, name);
		Assert.Equal(type, InputHandler.controllerType);
		string[] expected = names.Split(' ');
		for (CI id = CI.LStickX; id <= CI.Touchpanel; id++)
		{
			Assert.Equal(id - CI.LStickX < expected.Length ? expected[id - CI.LStickX] : "Unknown", map[id].inputName);
			Assert.Equal(id <= CI.RTrigger, map[id].isAxis);
			// Each mapped name, "Unknown" included, is read once through Input.GetButton, so each
			// name is used on the input layer.
			Input.GetButton(map[id].inputName);
		}
	}

	[Fact]
	public void padAxesInvertRemapSnapAtHalfAndRepeatEveryHalfSecond()
	{
		// In the Android X-Box order, Axis3 is the seventh entry (LTrigger) and Axis8 the sixth
		// (DpadY).
		Dictionary<CI, ControllerInputInfo> map = pad(RuntimePlatform.Android, "Generic X-Box pad");
		Host.setAxis("Axis3", -1f);
		// A trigger's raw -1..1 comes out as 0 at -1 and 1 at 1.
		Assert.Equal(0f, map[CI.LTrigger].getAxis());
		Host.setAxis("Axis3", 1f);
		Assert.Equal(1f, map[CI.LTrigger].getAxis());
		Host.setAxis("Axis8", 0.7f);
		// DpadY is inverted: raw 0.7 reads -0.7. It still snaps to -1, since the magnitude is at
		// least 0.5.
		Assert.Equal(-0.7f, map[CI.DpadY].getAxis(), 4);
		Assert.Equal(-1, map[CI.DpadY].getAxisDiscrete());
		Host.setAxis("Horizontal", 0.49f);
		Assert.Equal(0, map[CI.LStickX].getAxisDiscrete());
		// The snap threshold is inclusive: 0.49 gives 0 and 0.5 gives 1.
		Host.setAxis("Horizontal", 0.5f);
		Assert.Equal(1, map[CI.LStickX].getAxisDiscrete());
		// held, the discrete value comes at once, then every 0.5 s of real time
		ControllerInputInfo x = map[CI.LStickX];
		Host.frame();
		Assert.Equal(1, x.getAxisDiscreteWithInterval());
		// A second call in the same frame gets 0: once a value is given, the repeat waits for the
		// interval.
		Assert.Equal(0, x.getAxisDiscreteWithInterval());
		// With timeScale 0, game time stops, so the repeat can only come from real time. 24 frames
		// fall short of 0.5 s and two more pass it.
		Time.timeScale = 0f;
		Host.frames(24);
		Assert.Equal(0, x.getAxisDiscreteWithInterval());
		Host.frames(2);
		Assert.Equal(1, x.getAxisDiscreteWithInterval());
		Host.setAxis("Horizontal", 0f);
		// Letting go reads 0 and restarts the timer, so the reverse push gives -1 at once, with no
		// wait.
		Assert.Equal(0, x.getAxisDiscreteWithInterval());
		Host.setAxis("Horizontal", -1f);
		Assert.Equal(-1, x.getAxisDiscreteWithInterval());
	}

	[Fact]
	public void buttonPressGoesToFirstConsumerOfEachFrame()
	{
		controller("Generic X-Box pad");
		Scene.gui();
		Host.frame();
		ControllerInputInfo a = InputHandler.instance.mapControllerInput[CI.BtnDown];
		Host.setButton("Button0", true);
		Host.frame();
		Assert.True(a.getButtonDown());
		// getButtonDown does not consume the press. The first getButtonDownConsume takes it, and a
		// second call in the same frame gets false.
		Assert.True(a.getButtonDownConsume());
		Assert.False(a.getButtonDownConsume());
		Host.frame();
		// Still held a frame later, the button is no longer "down": only the press frame counts.
		Assert.False(a.getButtonDown());
		Host.setButton("Button0", false);
		Host.frame();
		Host.setButton("Button0", true);
		Host.frame();
		// A release followed by a new press makes a fresh press that can be consumed again.
		Assert.True(a.getButtonDownConsume());
		noErrors();
	}
}
