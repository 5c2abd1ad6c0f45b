// Combat in the battle scene: weapons, options, the damage rules, capture, blocks, pickups, clear and game over.
using System;
using UnityEngine;
using Xunit;
using static BattleTests;

public class CombatTests
{
	/// <summary>
	/// Counts the live objects with the tag; the facts use it for shots, arrows and slow markers.
	/// </summary>
	static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }
	/// <summary>
	/// Places the named enemy on the stage at (x, y) and halves its x and y scale.
	/// </summary>
	static ball Foe(GameObject stage, string name, float x, float y)
	{
		ball b = World.Enemy(stage, name, 1, new Vector3(x, y, 0));
		b.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		return b;
	}

	[Theory]
	[InlineData(0, "0")]
	[InlineData(8, "0 20 340")]
	[InlineData(7, "0 15 30 330 345")]
	[InlineData(5, "45 135 225 315")]
	public void EachWeaponFiresItsPatternOnceATurnAtItsApCost(int waza, string angles)
	{
		// Each button runs the same check on a fresh Begin, so the pr pass leaves nothing behind
		// for the sub pass.
		foreach (string button in new[] { "pr", "sub" })
		{
			ball f0 = Begin();
			f0.prWaza = f0.subWaza = waza;
			f0.prAp = 150;
			f0.subAp = 120;
			// Tagging the bullet NoHit lets its shots be found by tag. The rounded angle is taken
			// mod 360, so 359.6 rounds to 360 and reads as 0.
			f0.prBullet.gameObject.tag = "NoHit";
			Foe(World.Stage(1), "f1", 0, 3);
			Sortie(1);
			Ready();
			Push(button);
			GameObject[] shots = GameObject.FindGameObjectsWithTag("NoHit");
			int[] z = Array.ConvertAll(shots, o => (int)Math.Round(o.transform.eulerAngles.z) % 360);
			Array.Sort(z);
			Assert.Equal(angles, string.Join(" ", z));
			// The score starts at 1000: pr at 150 AP leaves 850, and sub at 120 leaves 880.
			Assert.Equal(button == "pr" ? "850" : "880", Text("Score"));
			Assert.False(Button("pr").Enable);
			Assert.False(Button("sub").Enable);
			// After 1.2 s, a second push and a Space press add no shots, because a weapon fires
			// once a turn.
			Engine.Run(1.2f);
			Push(button);
			Engine.Press(KeyCode.Space);
			Engine.Frame();
			Assert.Equal(shots.Length, Count("NoHit"));
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WavePushesAndSlowSlowsOnlyTheEnemiesNearby()
	{
		foreach (int waza in new[] { 1, 2 })
		{
			ball f0 = Begin();
			f0.prWaza = waza;
			Engine.Prefab("slowNow").tag = "slow";
			GameObject stage = World.Stage(1);
			// near is placed within reach of the weapon and far outside it, so far keeps its place
			// under both weapons.
			Foe(stage, "near", 0.8f, -2.4f);
			Foe(stage, "far", 2.5f, -2.9f);
			Sortie(1);
			Ready();
			Transform near = m.EneBalls[0].transform, far = m.EneBalls[1].transform;
			Vector3 n = near.position, f = far.position;
			Push("pr");
			Engine.Run(0.3f);
			Assert.Equal("900", Text("Score"));
			Assert.Equal(f, far.position);
			if (waza == 1)
			{
				Assert.Contains("se7 1", Engine.Played);
				// Wave (waza 1) pushes near up and to the right, more than 0.3 along x.
				Assert.True(near.position.x > n.x + 0.3f && near.position.y > n.y);
				continue;
			}
			// Slow (waza 2) does not move near. Instead it puts one slow marker at near's
			// position, and the marker is gone after 4 s.
			Assert.Contains("se15 1", Engine.Played);
			Assert.Equal(n, near.position);
			Assert.Equal(1, Count("slow"));
			Assert.Equal(n, GameObject.FindGameObjectWithTag("slow").transform.position);
			Engine.Run(4f);
			Assert.Equal(0, Count("slow"));
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PowerGaugeChargesWhileHeldAndFiresOnRelease()
	{
		ball f0 = Begin();
		f0.prWaza = 6;
		Foe(World.Stage(1), "f1", 0, 3);
		Sortie(1);
		Ready();
		// Sets up the bar and the pr button before the held mouse touch charges the gauge.
		GameObject.Find("bar").transform.localScale = new Vector3(1, 0, 1);
		GameObject.Find("pr").transform.position = new Vector3(3, 2, 0);
		Engine.Press(KeyCode.Mouse0);
		Engine.Touch(new Vector2(643, 381));
		Engine.Run(0.5f);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(gauge)));
		// While the button is held, the gauge exists but no shot has been fired.
		Assert.Null(GameObject.Find("f0Shot(Clone)"));
		Engine.Release(KeyCode.Mouse0);
		Engine.Touch();
		Engine.Frame();
		GameObject shot = GameObject.Find("f0Shot(Clone)");
		Assert.NotNull(shot);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(gauge)));
		// The release fires the shot, removes the gauge and charges 100 AP: 1000 to 900.
		Assert.Equal("900", Text("Score"));
		Engine.Run(1f);
		// The shot still exists after 1 s and is gone after 2 s, leaving an explosion.
		Assert.True(shot != null);
		Engine.Run(1f);
		Assert.True(shot == null);
		Assert.NotNull(GameObject.Find("expl(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GuardCosts300AndCutsItsHitsToBougyoRituPercentWhileOthersHitTripleFromBehind()
	{
		ball f0 = Begin();
		f0.maxLife = 100;
		Foe(World.Stage(1), "f1", 0, 3);
		Sortie(1);
		Ready();
		ball p = m.mainBall;
		// def1 costs 300 (1000 to 700); def2 pushed in the same turn charges nothing more.
		Push("def1");
		Assert.Equal("700", Text("Score"));
		Assert.Contains("se6 1", Engine.Played);
		Push("def2");
		Assert.Equal("700", Text("Score"));
		// A guard-type hit: (11 - armour 1) x 30 / 100 = 3.
		Hit(p, 11, 180, DefAction.Guard);
		Assert.Equal("97", Text("lifeView"));
		damegeView popup = (damegeView)UnityEngine.Object.FindObjectOfType(typeof(damegeView));
		Assert.Equal("3", popup.GetComponent<TextMesh>().text);
		// Another type against the guard: from behind 3x (2 x 3 = 6), from the front 2, armour floors at 0.
		Hit(p, 3, 0);
		Assert.Equal("91", Text("lifeView"));
		Hit(p, 3, 180);
		Assert.Equal("89", Text("lifeView"));
		Hit(p, 0, 0);
		Assert.Equal("89", Text("lifeView"));
		// The damage number flattens and goes within 0.9 s.
		Engine.Run(0.5f);
		Assert.True(popup.transform.localScale.y < 1);
		Engine.Run(0.5f);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(damegeView)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DodgeCosts300AndFcsLiftsKaihiRituSoEveryDodgedHitMisses()
	{
		foreach (bool fcs in new[] { true, false })
		{
			ball f0 = Begin();
			// kaihiRitu 80 sets the dodge rate that Fcs is meant to lift.
			f0.kaihiRitu = 80;
			Foe(World.Stage(1), "f1", 0, 3);
			// Equips option 1 in slot 0; its action is Fcs in the first pass and None in the
			// second.
			Sortie(1, g => g.option[0] = 1, OptionAction.None, fcs ? OptionAction.Fcs : OptionAction.None);
			Ready();
			Push("def2");
			Assert.Equal("700", Text("Score"));
			Assert.Contains("se7 1", Engine.Played);
			// A roll of 0-99 above kaihiRitu hits: never once Fcs lifts 80 to 100.
			for (int i = 0; i < 10; i++) Hit(m.mainBall, 5, 180, DefAction.Kaihi);
			// With Fcs, all ten 5-point hits miss and life stays at 10.
			Assert.Equal(fcs, Text("lifeView") == "10");
			Assert.NotNull(GameObject.Find("defMsg2(Clone)"));
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnEnemyUnderHokakuRituIsCapturedOnContactAndCounted()
	{
		Begin();
		Plane("f1");
		GameObject stage = World.Stage(1);
		World.Enemy(stage, "f2", 1, new Vector3(-0.6f, -1.4f, 0));
		World.Enemy(stage, "f1", 1, new Vector3(0.6f, -1.4f, 0));
		Sortie(1);
		Ready();
		// full is the f2 enemy and weak the f1 one; the existing comment below traces their life.
		ball full = m.EneBalls[0].GetComponent<ball>(), weak = m.EneBalls[1].GetComponent<ball>();
		// Life 8 (80 % of 10): 3 left stays above 20 %, 1 left falls under it.
		Hit(full, 6, 180, DefAction.None, 0);
		Hit(weak, 8, 180, DefAction.None, 0);
		Assert.NotNull(GameObject.Find("captureOkMsg(Clone)"));
		// Holding up moves the player into weak, which is captured and gone within 2 s, while full
		// stays.
		Engine.Press(KeyCode.UpArrow);
		Assert.True(Engine.RunUntil(() => weak == null, 2));
		Engine.Run(0.3f);
		Assert.True(full != null);
		// The 80 % cut comes once a sortie, not again at each enemy's end.
		Assert.Equal(8f, full.maxLife);
		Assert.Contains("se24 1", Engine.Played);
		// A capture counts f1 in capture[1] and getCap but adds no gold.
		Assert.Equal(1, GlobalParam.GetInstance().capture[1]);
		Assert.Equal(1, GlobalParam.GetInstance().getCap);
		Assert.Equal(0, GlobalParam.GetInstance().getGold);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShotBlocksCostTenGoldDownToZeroAndBlock8DropsABomb()
	{
		Begin();
		GameObject stage = World.Stage(1);
		Foe(stage, "f1", 0, 4);
		string[] names = { "block0", "block6", "block7", "block15", "block3", "block8" };
		// Six blocks, 2 apart from x = -5 to x = 5 at y = 1, each with a collider so a hit reaches
		// it.
		for (int i = 0; i < names.Length; i++)
		{
			GameObject b = Engine.Child(stage, names[i]);
			b.tag = "block";
			b.transform.position = new Vector3(2 * i - 5, 1, 0);
			b.AddComponent<Collider2D>();
			b.AddComponent<block>();
		}
		World.Bullet("kaku").ExplPrefab = Engine.Prefab("bomb");
		// The score starts at 35 and ends at 0 after the charges, never going below zero.
		Sortie(1, g => g.score = 35);
		foreach (string name in names)
		{
			GameObject b = GameObject.Find(name);
			Vector3 at = b.transform.position;
			Hit(b.transform, 1, 180, DefAction.None, 0);
			Engine.Frame();
			// Every block but block3 goes with one hit; block8 leaves a bomb where it stood.
			Assert.Equal(name == "block3", b != null);
			if (name == "block8") Assert.Equal(at, GameObject.Find("bomb(Clone)").transform.position);
		}
		Assert.Equal(0, GlobalParam.GetInstance().score);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PickupsAddGoldOrLifeAndTheLastEnemysEndPaysTheRewardAndLoadsClear()
	{
		ball f0 = Begin();
		f0.maxLife = 300;
		GameObject stage = World.Stage(2);
		Foe(stage, "f1", -3, 3);
		Foe(stage, "f2", 3, 3);
		Item[] items = { Item.Coin, Item.Repair, Item.Repair };
		for (int i = 0; i < 3; i++)
		{
			GameObject c = Engine.Child(stage, "pickup" + i);
			c.transform.position = new Vector3(0, -1.6f + 1.2f * i, 0);
			c.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			c.AddComponent<SpriteRenderer>();
			c.AddComponent<Collider2D>();
			c.AddComponent<coin>().item = items[i];
		}
		Sortie(2);
		Ready();
		// A 251 hit on life 300 leaves 50, so the repairs have room: the first brings life to 250
		// and the second stops at maxLife 300.
		Hit(m.mainBall, 251);
		Assert.Equal("50", Text("lifeView"));
		Engine.Press(KeyCode.UpArrow);
		Engine.Run(0.5f);
		Assert.Null(GameObject.Find("pickup0"));
		// The coin pickup adds 100 gold.
		Assert.Equal(100, GlobalParam.GetInstance().getGold);
		Assert.Contains("se4 1", Engine.Played);
		Engine.RunUntil(() => GameObject.Find("pickup1") == null, 1);
		Assert.Equal("250", Text("lifeView"));
		Engine.RunUntil(() => GameObject.Find("pickup2") == null, 1);
		Engine.Release(KeyCode.UpArrow);
		Assert.Equal("300", Text("lifeView"));
		Assert.Contains("se29 1", Engine.Played);
		// The first enemy's end pays nothing; the last one's pays 300 + 100 x stage and saves the clear.
		Hit(m.EneBalls[0].transform, 100, 180, DefAction.None, 0);
		Assert.Equal(100, GlobalParam.GetInstance().getGold);
		Assert.Equal(1f, Time.timeScale);
		Hit(m.EneBalls[1].transform, 100, 180, DefAction.None, 0);
		Assert.Equal(600, GlobalParam.GetInstance().getGold);
		Assert.Equal(610, PlayerPrefs.GetInt("score"));
		Assert.Equal(1, PlayerPrefs.GetInt("clear2"));
		Assert.Equal(2, PlayerPrefs.GetInt("unlock0"));
		Assert.Equal(2, PlayerPrefs.GetInt("clearCha"));
		Assert.False(GlobalParam.GetInstance().stageSelectFlag);
		// The last enemy's end slows time to 0.3, and it is back at 1 once Clear loads.
		Assert.Equal(0.3f, Time.timeScale);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Clear", 6));
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(3, 1, 2000)]
	[InlineData(4, 4, 2000)]
	[InlineData(6, 2, 2000)]
	[InlineData(8, 3, 2000)]
	[InlineData(13, 5, 2000)]
	[InlineData(7, -1, 11000)]
	[InlineData(15, -1, 92000)]
	[InlineData(19, -1, 902000)]
	public void AStagesUnlockIsGrantedOnItsFirstClearOnly(int stage, int option, int maxScore)
	{
		Begin();
		// The second run clears the same stage again; the saved keys stay as they were, but
		// optionObj and scoreUnlock come back empty.
		for (int run = 0; run < 2; run++)
		{
			Foe(World.Stage(stage), "f1", 0, 3);
			// new OptionAction[6] gives six None actions, so opts exists for the optionObj check.
			Sortie(stage, null, new OptionAction[6]);
			Hit(m.EneBalls[0].transform, 100, 180, DefAction.None, 0);
			GlobalParam g = GlobalParam.GetInstance();
			Assert.Equal(1, PlayerPrefs.GetInt("clear" + stage));
			Assert.Equal(maxScore, PlayerPrefs.GetInt("maxScore"));
			for (int i = 1; i < 6; i++) Assert.Equal(i == option ? 1 : 0, PlayerPrefs.GetInt("optionUnlock" + i));
			Assert.Same(run == 0 && option > 0 ? opts[option] : null, g.optionObj);
			// scoreUnlock is the raise above 2000, for example 11000 - 2000 = 9000 on stage 7.
			Assert.Equal(run == 0 ? maxScore - 2000 : 0, g.scoreUnlock);
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThePlayersEndLoadsGameOverAndCountsIt()
	{
		Begin();
		Foe(World.Stage(1), "f1", 0, 3);
		Sortie(1);
		Ready();
		// A 100 hit takes the player's life to 0 and leads to the gameover scene.
		Hit(m.mainBall, 100);
		Assert.Equal("0", Text("lifeView"));
		Assert.Contains("se30 1", Engine.Played);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "gameover", 6));
		Assert.Equal(1, PlayerPrefs.GetInt("overCount"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlock0"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	// f0 (life 1000) with option o1 of the action (useAp 100) on stage 1, an enemy near its right and one far off.
	static ball Equipped(OptionAction action)
	{
		Begin().maxLife = 1000;
		GameObject stage = World.Stage(1);
		Foe(stage, "near", 1.5f, -2.9f);
		Foe(stage, "far", -4, 4);
		Engine.Prefab("laderArrow").tag = "arrow";
		// The kamikaze bullet gets round 2 before the sortie, for the Kamikaze case below.
		World.Bullet("kamikaze").round = 2;
		Sortie(1, g => g.option[0] = 1, OptionAction.None, action);
		// Set after Sortie, so each option push costs 100 AP: 1000 to 900.
		opts[1].useAp = 100;
		Ready();
		return m.mainBall;
	}

	[Fact]
	public void OptionsActWhenTheirButtonIsPushed()
	{
		// Kasoku boosts the aircraft forward for a second.
		ball p = Equipped(OptionAction.Kasoku);
		float y = p.transform.position.y;
		Push("option");
		Assert.Equal("900", Text("Score"));
		Assert.Contains("se14 1", Engine.Played);
		Assert.False(Button("option").Enable);
		Assert.NotNull(GameObject.Find("Fire_02(Clone)"));
		Engine.Run(1f);
		Assert.True(p.transform.position.y > y + 1);
		Assert.Null(GameObject.Find("Fire_02(Clone)"));
		// Lader sets an arrow 2 units out toward each enemy.
		p = Equipped(OptionAction.Lader);
		Push("option");
		Assert.Contains("se17 1", Engine.Played);
		Assert.Equal(2, Count("arrow"));
		foreach (GameObject e in m.EneBalls)
		{
			Vector3 to = e.transform.position - p.transform.position;
			Vector3 at = p.transform.position + to / to.magnitude * 2;
			Assert.Contains(GameObject.FindGameObjectsWithTag("arrow"), a => (a.transform.position - at).magnitude < 0.01f);
		}
		// Scoop widens the view while held, at its AP every frame.
		p = Equipped(OptionAction.Scoop);
		Button("option").key = KeyCode.JoystickButton5;
		Engine.Press(KeyCode.JoystickButton5);
		Engine.Run(0.06f);
		// 700 is 1000 less three charges of 100 while the button is held.
		Assert.Equal(7f, m.scoop);
		Assert.Equal("700", Text("Score"));
		Assert.NotNull(GameObject.Find("scoop"));
		Engine.Release(KeyCode.JoystickButton5);
		Engine.Frame();
		Assert.Null(GameObject.Find("scoop"));
		// Kamikaze blows up a second later, taking the enemy near, and the aircraft is lost.
		p = Equipped(OptionAction.Kamikaze);
		// Kept before the push because a destroyed enemy reads as null afterward.
		GameObject near = m.EneBalls[0], far = m.EneBalls[1];
		Push("option");
		Assert.Contains("se21 1", Engine.Played);
		Engine.Run(1.1f);
		Assert.True(near == null);
		Assert.True(far != null);
		Assert.Equal("901", Text("lifeView"));
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "gameover", 8));
		Assert.Empty(Engine.Errors);
	}

	// Stage 1 with the wingman f1 and the foe f2, at the player's first turn.
	static void WingmanSortie()
	{
		Begin();
		Plane("f1");
		GameObject stage = World.Stage(1);
		// The stage allows a wingman, and the sortie picks wingman 1, which is f1 from Plane.
		stage.AddComponent<stageLR>().wingman = true;
		Foe(stage, "f2", 0, 5);
		Sortie(1, g => g.wingman = 1);
		Ready();
	}

	// The wingman's end removes it and keeps the turn order.
	[Fact]
	public void AWingmansEndOnTheEnemyTurnLeavesThePlayerAndTheEnemyTheirTurns()
	{
		WingmanSortie();
		Push("trunEnd");
		Engine.Run(1.1f);
		Push("trunEnd");
		// AllBalls[1] is the wingman here; the 100 hit ends it on the enemy's turn.
		Hit(m.AllBalls[1], 100);
		Engine.Frame();
		// After the removal, the player and the enemy keep turn numbers 0 and 1, and the turn
		// stays with the enemy.
		Assert.Equal(new[] { 0, 1 }, Array.ConvertAll(m.AllBalls, b => b.TrunNo));
		Assert.Equal(1, m.Trun);
		Assert.True(Engine.RunUntil(() => m.Trun == 0, 20));
		Engine.Run(1.1f);
		Engine.Press(KeyCode.UpArrow);
		Engine.Frame();
		Assert.Equal("997", Text("Score"));
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	// A hit on the player's turn (a blast of the player's own shot reaches the wingman too).
	[Fact]
	public void AWingmansEndOnThePlayersTurnLeavesThePlayerItsTurn()
	{
		WingmanSortie();
		Hit(m.AllBalls[1], 100);
		Engine.Frame();
		// Ending the wingman during the player's turn leaves the turn at 0.
		Assert.Equal(0, m.Trun);
		Engine.Press(KeyCode.UpArrow);
		Engine.Frame();
		Assert.Equal("997", Text("Score"));
		Assert.Empty(Engine.Errors);
	}
}
