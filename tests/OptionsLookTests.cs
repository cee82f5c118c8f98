/*
 * Xunit tests that build a scene, drive it with simulated clicks and drags, and step frames
 * through Host before checking transforms or console output. Every test ends with noErrors.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class OptionsLookTests : GameTest
{
	[Fact]
	public void autoRunButtonMovesThePlayerOnlyWithAutoRunOn()
	{
		GameActorPlayer p = ActorTests.level();
		SimplePushButton run = ActorTests.button<BtnToggleAutoRun>(0.2f), option = ActorTests.button<BtnAutoRunToggle>(0.6f);
		Host.frame();
		Scene.click(option.r.getCenter());	// off
		Scene.click(run.r.getCenter());
		Host.frames(10);
		// With auto-run off, ten frames after the run click must leave the player exactly at z 0.
		Assert.Equal(0f, p.transform.position.z);
		Scene.click(option.r.getCenter());	// on
		Scene.click(run.r.getCenter());
		Host.frames(10);
		Assert.True(p.transform.position.z > 0.9f);
		noErrors();
	}

	[Fact]
	public void upwardDragOnTheLookTurnsTheViewTheOtherWayWithInvertY()
	{
		ActorTests.level();
		SimplePushButton invert = ActorTests.button<BtnInvertYToggle>(0.5f);
		FpsLook look = Scene.element<FpsLook>("Look", Vector2.zero, Vector2.zero);
		look.target = Camera.main.transform.parent.gameObject;
		look.minRelY = 0.3f;
		Scene.on(look.gameObject);
		Host.frame();
		Transform t = Camera.main.transform;	// the view
		Scene.drag(new Vector2(600f, 400f), new Vector2(600f, 430f));
		Host.frames(30);
		// eulerAngles.x lies in [0, 360), so an upward pitch reads just under 360, and subtracting
		// 360 makes it negative.
		float up = t.eulerAngles.x - 360f;	// pitched up
		Assert.InRange(up, -30f, -1f);
		Scene.click(invert.r.getCenter());
		Scene.drag(new Vector2(600f, 400f), new Vector2(600f, 460f));
		Host.frames(30);
		// With invert on, the 60-pixel drag from the same start first undoes the earlier 30-pixel
		// pitch and then goes as far again, ending at -up, compared to one decimal place.
		Assert.Equal(-up, t.eulerAngles.x, 1);
		noErrors();
	}

	[Fact]
	public void mainCameraFollowsThePlayerBehindInThirdAndAtTheHeadInFirst()
	{
		GameActorPlayer p = ActorTests.level();
		SimplePushButton run = ActorTests.button<BtnToggleAutoRun>(0.2f), first = ActorTests.button<BtnSetCameraMode>(0.6f, set: h => h.camMode = CameraMgr.Mode.First);
		Transform cam = Camera.main.transform;
		Host.frame();
		Scene.click(run.r.getCenter());
		Host.frames(10);
		Assert.True(p.transform.position.z > 0.9f);
		// Unity's Vector3 == compares within a small tolerance.
		Assert.True(cam.position == p.transform.position + new Vector3(0f, 2.5f, -4f));
		Scene.click(first.r.getCenter());
		Host.frames(10);
		Assert.True(cam.position == p.transform.position + new Vector3(0f, 1.7f, 0f));
		noErrors();
	}

	[Fact]
	public void launcherStartTriesTheSignInAndGoesOn()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Scene.on(Scene.make("Launcher")).AddComponent<GuiLauncher>();
		Host.frame();
		// Output is restored before asserting, so a failed assertion still leaves Console on its
		// original writer.
		Console.SetOut(console);
		Assert.Contains("Failed to authenticate", log.ToString());
		noErrors();
	}
}
