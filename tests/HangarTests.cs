/*
 * Builds the hangar scene Menu and drives it for HangarTests and for DesignCodeTests. Open changes
 * and saves the save, makes 14 aircraft and three options (f1 and Lader get values the facts
 * check), and adds the menu component after the other scene objects. commonData is built only when
 * none exists. Step moves the carousel by one slot, and Load waits for the scene to change.
 */
using System;
using UnityEngine;
using Xunit;

// The hangar scene "Menu" with 14 aircraft f0..f13 and three options, for this part's tests.
static class Hangar
{
	public static TextMesh Info, Info2;

	// A save changed by edit (on a fresh save, before the hangar loads it), then the hangar opened.
	public static void Open(Action<GlobalParam> edit = null)
	{
		GlobalParam g = GlobalParam.GetInstance();
		g.Load();
		if (edit != null) edit(g);
		// Saved before the scene opens, so the edit is on the save when the hangar loads it.
		g.Save();
		World.MessageBoxPrefab();
		ball[] planes = new ball[14];
		for (int i = 0; i < planes.Length; i++) planes[i] = World.Aircraft("f" + i);
		planes[1].MaxAp = 1200;
		planes[1].info = "fast";
		OptionData lader = World.Option("Lader", OptionAction.Lader);
		lader.info = "finds foes";
		lader.useAp = 50;
		lader.setAp = 100;
		OptionData[] options = { World.Option("none", OptionAction.None), lader, World.Option("Kasoku", OptionAction.Kasoku) };
		World.Open("Menu", () =>
		{
			World.Cameras();
			// An existing commonData is reused, so these aircraft and options only apply when none
			// exists yet.
			if (commonData.GetInstance() == null) World.Common(planes, options);
			for (int i = 0; i < 14; i++) World.Obj("sprite" + i, typeof(SpriteRenderer));
			Info = World.Text("info");
			Info2 = World.Text("info2");
			World.Obj("mystical_02");
			World.Obj("backImage", typeof(SpriteRenderer));
			World.Obj("menu").AddComponent<menu>();
		});
	}

	// One frame of left (-1) or right (+1) moves the carousel by one slot once it settles.
	public static void Step(int direction)
	{
		Engine.Axis("Horizontal", direction);
		Engine.Frame();
		Engine.Axis("Horizontal", 0);
		// Two seconds lets the carousel settle before the next read.
		Engine.Run(2f);
	}
	public static void Load(string scene)
	{
		World.Settle();
		Assert.Equal(scene, Application.loadedLevelName);
	}
}

public class HangarTests
{
	[Fact]
	public void RightShowsTheNextAircraftsDataAndStartSavesItAndLoadsMain()
	{
		World.Fresh();
		// unlock[1] = 2 is shown for f1 as 残機:2.
		Hangar.Open(g => g.unlock[1] = 2);
		Assert.Equal("f0", Hangar.Info.text);
		Assert.StartsWith("残機:無限", Hangar.Info2.text);
		Hangar.Step(1);
		Assert.Equal("f1", Hangar.Info.text);
		string nl = Environment.NewLine;
		Assert.StartsWith("残機:2" + nl + "fast" + nl + "MAIN WEAPON:" + nl + "SUB WEAPON:" + nl + "AP:1200" + nl + "LIFE:10" + nl + "SPEED:720" + nl + "ARMOR:1" + nl + "開発費:3億", Hangar.Info2.text);
		World.Tap(KeyCode.Space);
		Hangar.Load("main");
		Assert.Equal(1, PlayerPrefs.GetInt("cha"));
		Assert.Contains("bgm2 1", Engine.Played);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnAircraftWithNoStockCannotStartAndBackLoadsTheLaboratory()
	{
		World.Fresh();
		Hangar.Open();
		Hangar.Step(1);
		// f1 has no stock on a fresh save, so Space leaves the scene on Menu.
		Assert.StartsWith("残機:0", Hangar.Info2.text);
		World.Tap(KeyCode.Space);
		Engine.Run(1.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
		World.Tap(KeyCode.JoystickButton0);
		Hangar.Load("Laboratory");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WingmanModeChoosesAnUnlockedWingmanAndOkSavesIt()
	{
		World.Fresh();
		Hangar.Open(g => { g.cha = 1; g.unlock[1] = 1; g.wingUnlock[1] = 1; });
		World.Tap(KeyCode.JoystickButton2);
		Engine.Frame();
		Assert.Equal("f0", Hangar.Info.text);
		Assert.DoesNotContain("残機", Hangar.Info2.text);
		Hangar.Step(1);
		Hangar.Step(1);
		Assert.Equal("f2", Hangar.Info.text);
		World.Tap(KeyCode.Space);
		// f2 has no wingUnlock, so OK saves nothing; f1, with wingUnlock[1] = 1, is then saved.
		Assert.Equal(0, PlayerPrefs.GetInt("wingman"));
		Hangar.Step(-1);
		World.Tap(KeyCode.Space);
		Assert.Equal(1, PlayerPrefs.GetInt("wingman"));
		Engine.Run(2f);
		Assert.Equal("f1", Hangar.Info.text);
		Assert.StartsWith("残機:1", Hangar.Info2.text);
		Assert.Empty(Engine.Errors);
	}
}
