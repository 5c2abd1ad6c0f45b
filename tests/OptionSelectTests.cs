/*
 * Checks the option screen reached from the hangar: browsing entries, equipping an unlocked
 * option, refusing a locked one, and giving the option to the wingman. Options registers the scene
 * and opens the hangar with a change to the save. Each test then taps hangar buttons and moves
 * between screens and entries with Hangar.Load and Hangar.Step.
 */
using System;
using UnityEngine;
using Xunit;

public class OptionSelectTests
{
	/// <summary>
	/// Filled by the scene-build callback, so they can be read only after
	/// Hangar.Load("OptionSelect").
	/// </summary>
	TextMesh name, info;

	// The hangar with this save, and its Options button bringing in the option screen.
	void Options(Action<GlobalParam> save)
	{
		World.Fresh();
		Engine.Scene("OptionSelect", () =>
		{
			World.Cameras();
			for (int i = 0; i < 3; i++) World.Obj("sprite" + i, typeof(SpriteRenderer));
			name = World.Text("info");
			info = World.Text("info2");
			World.Obj("optionSelect").AddComponent<optionSelect>();
		});
		Hangar.Open(save);
	}

	[Fact]
	public void BrowsingShowsTheOptionAndConfirmEquipsItSavesAndLoadsMenu()
	{
		// Unlocks option 1, the entry one step after "none".
		Options(g => g.optionUnlock[1] = 1);
		World.Tap(KeyCode.JoystickButton3);
		Hangar.Load("OptionSelect");
		Assert.Equal("none", name.text);
		Hangar.Step(1);
		Assert.Equal("Lader", name.text);
		string nl = Environment.NewLine;
		// Each description line ends with the platform newline, including the last one.
		Assert.Equal("finds foes" + nl + "使用時ＡＰ:50" + nl + "装備ＡＰ:100" + nl, info.text);
		World.Tap(KeyCode.Space);
		Hangar.Load("menu");
		Assert.Equal(1, PlayerPrefs.GetInt("option0"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ALockedOptionSaysSoHasNoConfirmAndBackLoadsMenu()
	{
		Options(null);
		World.Tap(KeyCode.JoystickButton3);
		Hangar.Load("OptionSelect");
		Hangar.Step(1);
		Assert.EndsWith(Environment.NewLine + "未開放", info.text);
		// On a locked option, confirm does nothing; the scene is still OptionSelect after 1.5
		// seconds, and only JoystickButton0 goes back.
		World.Tap(KeyCode.Space);
		World.Tap(KeyCode.JoystickButton1);
		Engine.Run(1.5f);
		Assert.Equal("OptionSelect", Application.loadedLevelName);
		World.Tap(KeyCode.JoystickButton0);
		Hangar.Load("menu");
		Assert.Equal(0, PlayerPrefs.GetInt("option0"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void InWingmanModeTheOptionGoesToTheWingman()
	{
		Options(g => { g.cha = 1; g.unlock[1] = 1; g.wingman = 2; g.wingUnlock[2] = 1; g.optionUnlock[2] = 1; });
		// This tap comes before the options button, so the choice that follows is checked in
		// wingman mode.
		World.Tap(KeyCode.JoystickButton2);
		World.Tap(KeyCode.JoystickButton3);
		Hangar.Load("OptionSelect");
		Hangar.Step(1);
		Hangar.Step(1);
		Assert.Equal("Kasoku", name.text);
		World.Tap(KeyCode.Space);
		Hangar.Load("menu");
		// The option is saved under the wingman's aircraft index 2, while the player's aircraft 1
		// keeps none.
		Assert.Equal(2, PlayerPrefs.GetInt("option2"));
		Assert.Equal(0, PlayerPrefs.GetInt("option1"));
		GameObject[] aircraft = commonData.GetInstance().plBalls;
		Assert.Equal("Kasoku", aircraft[2].GetComponent<ball>().optionData.name);
		Assert.Null(aircraft[1].GetComponent<ball>().optionData);
		Assert.Empty(Engine.Errors);
	}
}
