/*
 * Tests the Clear and gameover scenes. Each fact first calls one helper: Clear or GameOver resets
 * the world through World.Fresh, sets the GlobalParam values the scene reads, then opens the scene
 * and builds its objects. The score and tip fields keep the texts those helpers build, so the
 * facts can read them after Engine runs frames.
 */
using System;
using UnityEngine;
using Xunit;

public class ClearAndGameOverTests
{
	/// <summary>
	/// Set inside the scene callbacks of Clear and GameOver; each fact reads only the field its own
	/// helper filled.
	/// </summary>
	TextMesh score, tip;

	// The Clear scene as the battle leaves it: stage 3 won with 1,000 in the bank and 800 reward.
	void Clear(string option, int scoreUnlock)
	{
		World.Fresh();
		World.MessageBoxPrefab();
		GlobalParam g = GlobalParam.GetInstance();
		g.Load();
		g.stage = 3;
		g.getGold = 800;
		// score already includes the 800 reward, so the scene first shows 1,800 - 800 = 1,000 as
		// the total and counts the reward back in, ending at 1,800 with 0 left.
		g.score = 1800;
		g.getCap = 2;
		g.optionObj = option == null ? null : World.Option(option, OptionAction.Lader);
		g.scoreUnlock = scoreUnlock;
		World.Open("Clear", () =>
		{
			World.Cameras();
			World.Text("Stage");
			score = World.Text("Score");
			World.Text("HiScore");
			World.Obj("message");
			World.Obj("clear").AddComponent<clear>();
		});
	}

	void GameOver(int overCount)
	{
		World.Fresh();
		GlobalParam.GetInstance().Load();
		GlobalParam.GetInstance().overCount = overCount;
		World.Open("gameover", () =>
		{
			World.Cameras();
			tip = World.Text("info");
			World.Obj("gameover").AddComponent<gameover>();
		});
	}

	[Fact]
	public void ClearShowsTheStageCountsTheRewardIntoTheTotalAndSpaceLoadsTheNextStage()
	{
		Clear(null, 0);
		string nl = Environment.NewLine;
		Assert.Equal("Stage 3", GameObject.Find("Stage").GetComponent<TextMesh>().text);
		Assert.Equal("総資産:1,000" + nl + "報奨金:800", score.text);
		Assert.Equal("捕獲数:2", GameObject.Find("HiScore").GetComponent<TextMesh>().text);
		Assert.Contains("se10 1", Engine.Played);
		Engine.Run(3f);
		Assert.Equal("総資産:1,800" + nl + "報奨金:0", score.text);
		Assert.Contains("se4 1", Engine.Played);
		Assert.NotNull(GameObject.Find("message"));
		// With no option and scoreUnlock 0, no unlock box opens, so Space is free to move on to
		// the next stage.
		Assert.Null(World.OpenBox());
		World.Tap(KeyCode.Space);
		Hangar.Load("main");
		Assert.False(GlobalParam.GetInstance().stageSelectFlag);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UnlocksShowTheirMessageBoxesAndTheSmallButtonLoadsTheHangar()
	{
		Clear("Lader", 9000);
		Engine.Run(1.2f);
		Assert.Null(GameObject.Find("message"));
		messageBox[] boxes = Array.ConvertAll(GameObject.FindGameObjectsWithTag("Untagged"), o => o.GetComponent<messageBox>());
		boxes = Array.FindAll(boxes, b => b != null);
		Assert.Equal(new[] { "UNLOCK OPTION[Lader] ", "MAX GOLD UP =9000" }, Array.ConvertAll(boxes, World.Shown));
		// The right mouse button loads menu with stageSelectFlag set, where Space in the first
		// fact loads main with it cleared.
		World.Tap(KeyCode.Mouse1);
		Hangar.Load("menu");
		Assert.True(GlobalParam.GetInstance().stageSelectFlag);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GameOverShowsTheTipForOverCountAndTheButtonReturnsToMenu()
	{
		GameOver(9);
		Assert.Contains("se9 1", Engine.Played);
		Engine.Run(0.9f);
		Assert.Equal("", tip.text);
		World.Click(480, 408);
		Engine.Run(0.2f);
		// overCount 9 chose this tip. The first click only showed it; the scene stays on gameover
		// until a second click.
		Assert.Equal("敵に見つからない様に攻撃後物陰に隠れましょう", tip.text);
		Assert.Equal("gameover", Application.loadedLevelName);
		Engine.Run(0.2f);
		World.Click(480, 408);
		Hangar.Load("menu");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GameOverTakesSpaceOnlyOnceTheButtonShowsButEscapeAtOnce()
	{
		GameOver(0);
		// Space pressed before the button shows is ignored, while Escape below leaves at once.
		World.Tap(KeyCode.Space);
		Engine.Run(1.1f);
		Assert.Equal("gameover", Application.loadedLevelName);
		World.Tap(KeyCode.Escape);
		Hangar.Load("menu");
		Assert.Contains("se4 1", Engine.Played);
		Engine.Load("gameover");
		Engine.Run(1.3f);
		World.Tap(KeyCode.Space);
		Hangar.Load("menu");
		Assert.Empty(Engine.Errors);
	}
}
