/*
 * Drives the laboratory scene with simulated clicks and key taps, then checks the gold and
 * productivity shown and what ends up in PlayerPrefs. Each test first calls Laboratory to write a
 * save and load the scene. That call also stores the two TextMesh fields, so it must come before
 * Gold or any text assertion. A click that leaves the scene is followed by World.Settle, which
 * lets the fade finish before the next scene's name is checked.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class LaboratoryTests
{
	/// <summary>
	/// Set inside the scene-build callback of Laboratory, so both stay null until that scene has
	/// loaded.
	/// </summary>
	TextMesh gold, productivity;

	// A save with this gold, productivity and time of the last banking, and the laboratory scene.
	void Laboratory(int score, int kasan, double secondsAgo)
	{
		World.Fresh();
		World.MessageBoxPrefab();
		PlayerPrefs.SetInt("unlock0", 1);
		PlayerPrefs.SetInt("score", score);
		PlayerPrefs.SetInt("kasan", kasan);
		PlayerPrefs.SetInt("maxScore", 2000);
		// The time is written in invariant culture with a fixed pattern, so secondsAgo is the time
		// the scene finds has passed since the last banking.
		PlayerPrefs.SetString("date", DateTime.Now.AddSeconds(-secondsAgo).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
		World.Open("Laboratory", () => {
			World.Cameras();
			World.Obj("sprite0", typeof(SpriteRenderer));
			gold = World.Text("infoGold");
			productivity = World.Text("info2");
			World.Obj("Laboratory", typeof(Laboratory));
		});
	}
	/// <summary>
	/// Drops the GOLD suffix and the thousands commas, so "2,000GOLD" parses to 2000.
	/// </summary>
	int Gold() { return int.Parse(gold.text.Replace("GOLD", "").Replace(",", "")); }

	[Fact]
	public void UpgradeAsksThenOkTakesTheCostAndStartBanksIt()
	{
		Laboratory(100, 1, 3600);
		// An hour at productivity 1, starting from 100 gold, is expected to show 2,000, the
		// maxScore written in Laboratory.
		Assert.Equal("2,000GOLD", gold.text);
		World.Click(240, 408);
		Assert.StartsWith("20GOLD  UP PRODUCTIVITY?", World.Shown(World.OpenBox()));
		World.Tap(KeyCode.Space);
		Assert.Null(World.OpenBox());
		Assert.Equal(1980, GlobalParam.GetInstance().score);
		Engine.Frame();
		Assert.Equal("PRODUCTIVITY:2GOLD", productivity.text);
		World.Click(480, 408);
		World.Settle();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("kasan"));
		// The range leaves room for a second or two of income earned while the test runs.
		Assert.InRange(PlayerPrefs.GetInt("score"), 1980, 1982);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void IncomeGrowsWithProductivityCancelKeepsItAndDevelopBanksIt()
	{
		// On a device that writes dates day first, the saved time still reads as written.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Laboratory(50, 3, 100);
		// Worked: 50 gold plus 100 seconds at productivity 3 gives 350; the upper bound covers a
		// few seconds of test time.
		Assert.InRange(Gold(), 350, 353);
		World.Click(240, 408);
		Assert.StartsWith("80GOLD", World.Shown(World.OpenBox()));
		World.Tap(KeyCode.JoystickButton0);
		Assert.Null(World.OpenBox());
		// Cancelling starts no fade and leaves productivity where it was.
		Assert.False(ClassTool.FadeFlag);
		Assert.Equal(3, GlobalParam.GetInstance().kasan);
		World.Click(720, 408);
		World.Settle();
		Assert.Equal("Gatya", Application.loadedLevelName);
		Assert.Equal(3, PlayerPrefs.GetInt("kasan"));
		Assert.InRange(PlayerPrefs.GetInt("score"), 350, 353);
		Assert.Empty(Engine.Errors);
		CultureInfo.CurrentCulture = culture;
	}

	[Fact]
	public void TooLittleGoldShowsTheNeedAndBlocksClicksUntilClosed()
	{
		Laboratory(5, 1, 10);
		World.Click(240, 408);
		Assert.Equal("NEED UP PRODUCTIVITY 20GOLD", World.Shown(World.OpenBox()));
		// While the box is open, this click on the Start position must not leave the scene, as the
		// next check shows after 0.6 seconds.
		World.Click(480, 408);
		Engine.Run(0.6f);
		Assert.Equal("Laboratory", Application.loadedLevelName);
		World.Tap(KeyCode.Mouse0);
		Engine.Frame();
		Assert.Null(World.OpenBox());
		Assert.Equal(1, GlobalParam.GetInstance().kasan);
		World.Click(905, 489);
		World.Settle();
		Assert.Equal("Titol", Application.loadedLevelName);
		// 5 gold plus 10 seconds at productivity 1 gives 15.
		Assert.InRange(PlayerPrefs.GetInt("score"), 15, 16);
		Assert.Empty(Engine.Errors);
	}
}
