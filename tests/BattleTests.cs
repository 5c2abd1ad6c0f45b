// The battle scene "main": stage select and sortie, the player's and the enemy's turns, pause.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// ---- the battle as the hangar leaves it (shared with CombatTests) ----
	internal static main m;
	internal static OptionData[] opts;
	internal static GameObject cleared;
	static List<ball> planes;

	// A new run with the player's aircraft f0; Plane adds more aircraft to plBalls.
	internal static ball Begin()
	{
		World.Fresh();
		planes = new List<ball>();
		return Plane("f0");
	}
	internal static ball Plane(string name)
	{
		ball b = World.Aircraft(name);
		planes.Add(b);
		return b;
	}
	// Opens "main" on stage n with the hangar's save (f0 chosen, two in stock; edit changes more) and the
	// options o0, o1.. of the given actions.
	internal static main Open(int n, Action<GlobalParam> edit = null, params OptionAction[] actions)
	{
		GlobalParam g = GlobalParam.GetInstance();
		g.Load();
		g.stage = n;
		g.unlock[0] = 2;
		g.stageSelectFlag = true;
		if (edit != null) edit(g);
		g.Save();
		opts = new OptionData[actions.Length];
		for (int i = 0; i < opts.Length; i++) opts[i] = World.Option("o" + i, actions[i]);
		World.Open("main", () => { World.Common(planes.ToArray(), opts); m = World.Battle(); cleared = GameObject.Find("Message"); });
		return m;
	}
	internal static main Sortie(int n, Action<GlobalParam> edit = null, params OptionAction[] actions)
	{
		Open(n, edit, actions);
		World.Tap(KeyCode.Space);
		return m;
	}
	// The turn banner goes after 2.1 s and the aircraft takes input a second later.
	internal static void Ready() { Engine.Run(3.3f); }
	internal static SButton Button(string name) { return GameObject.Find(name).GetComponent<SButton>(); }
	// Pushes a HUD button through its key for one frame, then lets main see the result.
	internal static void Push(string name)
	{
		Button(name).key = KeyCode.JoystickButton5;
		World.Tap(KeyCode.JoystickButton5);
		Button(name).key = KeyCode.None;
		Engine.Frame();
	}
	internal static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
	// A shot of side `type` flying at angle z (180 is downward), left on the target; it hits on the next step.
	internal static void Hit(Component target, int damage, float z = 180, DefAction def = DefAction.None, int type = 1)
	{
		commonShot s = (commonShot)UnityEngine.Object.Instantiate(World.Bullet("hit"), target.transform.position, Quaternion.Euler(new Vector3(0, 0, z)));
		s.damege = damage;
		s.defAction = def;
		s.type = type;
		s.hitBack = 1;
		Engine.Frame();
	}
	// A gun whose shots fly at 8 units a second and do `damage`.
	internal static commonShot Gun(string name, int damage)
	{
		commonShot s = World.Bullet(name, typeof(Shot));
		s.speed = 400;
		s.damege = damage;
		return s;
	}

	[Fact]
	public void StartSpawnsTheAircraftWithItsLevelAndOptionAndTakesOneFromStock()
	{
		Begin();
		World.Enemy(World.Stage(1), "f1", 1, new Vector3(0, 3, 0));
		Open(1, g => g.option[0] = 1, OptionAction.None, OptionAction.Lader);
		opts[1].setAp = 200;
		World.Tap(KeyCode.Space);
		ball p = m.mainBall;
		Assert.False(m.isMenu());
		// The first turn's HUD shows the AP less the option's setAp, as every later turn does.
		Assert.Equal("800", Text("Score"));
		Assert.Equal("f0(Clone)", p.gameObject.name);
		Assert.Equal(2, p.level);
		Assert.Same(opts[1], p.optionData);
		Assert.Equal(new[] { "f0(Clone)", "f1" }, Array.ConvertAll(m.AllBalls, b => b.gameObject.name));
		Assert.Equal(1, PlayerPrefs.GetInt("unlock0"));
		Assert.Contains("bgm1 1", Engine.Played);
		foreach (string hud in new[] { "disp", "pr", "sub", "def1", "def2", "trunEnd", "option", "ap", "life", "Score", "lifeView" })
			Assert.True(GameObject.Find(hud).renderer.enabled, hud);
		// The turn banner slides off to the right and the battle begins when it goes.
		GameObject banner = GameObject.Find("barPrefab(Clone)");
		Engine.Run(2f);
		Assert.True(m.isStarted);
		Assert.True(banner.transform.position.x > 5);
		Engine.Run(0.2f);
		Assert.True(banner == null);
		Assert.False(m.isStarted);
		Assert.Empty(Engine.Errors);
	}

	// Opened on its own, with no commonData from the hangar: the dummy aircraft sorties with no option.
	[Fact]
	public void WithoutTheHangarsDataStartSpawnsTheDummyAircraft()
	{
		ball dummy = Begin();
		GameObject stage = World.Stage(1);
		World.Enemy(stage, "f1", 1, new Vector3(0, 3, 0));
		stage.AddComponent<stageLR>().wingman = true;
		GlobalParam.GetInstance().Load();
		GlobalParam.GetInstance().stageSelectFlag = true;
		World.Open("main", () => { m = World.Battle(); m.dammyPrefab = dummy.gameObject; });
		World.Tap(KeyCode.Space);
		Assert.Equal(new[] { "f0(Clone)", "f1" }, Array.ConvertAll(m.AllBalls, b => b.gameObject.name));
		Assert.Null(m.mainBall.optionData);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StageSelectStepsAndWrapsAndShowsTheClearedMark()
	{
		Begin();
		for (int n = 1; n <= 3; n++) World.Stage(n);
		// Back from a clear (stageSelectFlag off) on the last stage: the next stage is shown, wrapping to 1.
		Open(3, g => { g.clear[1] = 1; g.stageSelectFlag = false; });
		Assert.True(m.isMenu());
		Assert.Equal("STAGE 1", Text("Stage"));
		Assert.Equal("stage01(Clone)", m.stage.name);
		Assert.True(cleared.activeSelf);
		World.Tap(KeyCode.LeftArrow);
		Engine.Frame();
		Assert.Equal("STAGE 3", Text("Stage"));
		Assert.Equal("stage03(Clone)", m.stage.name);
		Assert.False(cleared.activeSelf);
		World.Click(720, 408);
		Engine.Run(0.04f);
		Assert.Equal("STAGE 1", Text("Stage"));
		World.Tap(KeyCode.RightArrow);
		Engine.Frame();
		Assert.Equal("STAGE 2", Text("Stage"));
		// Back returns to the hangar without a sortie.
		World.Click(900, 480);
		World.Settle();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("unlock0"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWingmanStageSpawnsTheWingmanAndGivesItATurn()
	{
		Begin();
		Plane("f1");
		GameObject stage = World.Stage(1);
		stageLR lr = stage.AddComponent<stageLR>();
		lr.wingman = true;
		lr.bgm = 2;
		World.Enemy(stage, "e", 1, new Vector3(0, 3, 0));
		Sortie(1, g => { g.wingman = 1; g.wingUnlock[1] = 3; g.option[1] = 1; }, OptionAction.None, OptionAction.Lader);
		ball w = m.AllBalls[1];
		Assert.Equal("f1(Clone)", w.gameObject.name);
		Assert.Equal(3, w.level);
		Assert.Same(opts[1], w.optionData);
		Assert.Equal(new Color(0.6f, 0.7f, 1f), w.renderer.material.color);
		Assert.Equal(new[] { 0, 1, 2 }, Array.ConvertAll(m.AllBalls, b => b.TrunNo));
		Assert.Contains("bgm2 1", Engine.Played);
		Ready();
		Push("trunEnd");
		Assert.Equal(1, m.Trun);
		Assert.Same(w, m.mainBall);
		Assert.NotNull(GameObject.Find("wingmanTrun(Clone)"));
		Engine.Run(1.1f);
		Push("trunEnd");
		Assert.Equal(2, m.Trun);
		Assert.NotNull(GameObject.Find("enemyTrunPrefab(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MovingCostsApAndEndTurnPassesToTheEnemyWhoAttacksAndPassesBack()
	{
		Begin();
		GameObject stage = World.Stage(1);
		ball shooter = World.Enemy(stage, "f1", 1, new Vector3(0, 3, 0));
		shooter.transform.eulerAngles = new Vector3(0, 0, 180);
		shooter.prBullet = shooter.subBullet = Gun("f1Gun", 3);
		World.Enemy(stage, "f2", 2, new Vector3(5, 4, 0));
		Sortie(1);
		Ready();
		ball p = m.mainBall;
		float y = p.transform.position.y;
		Engine.Press(KeyCode.UpArrow);
		Engine.Run(0.5f);
		Engine.Release(KeyCode.UpArrow);
		Assert.Equal("925", Text("Score"));
		Assert.True(p.transform.position.y > y + 0.5f);
		Engine.Axis("right stick horizontal axis", 1);
		Engine.Run(0.2f);
		Engine.Axis("right stick horizontal axis", 0);
		Assert.Equal("895", Text("Score"));
		Assert.NotEqual(0f, p.transform.eulerAngles.z);
		// A touch dragged up in the lower left moves forward once it has set its anchor.
		y = p.transform.position.y;
		Engine.Press(KeyCode.Mouse0);
		Engine.Touch(new Vector2(200, 10));
		Engine.Frame();
		Engine.Touch(new Vector2(200, 190));
		Engine.Run(0.2f);
		Engine.Release(KeyCode.Mouse0);
		Engine.Touch();
		Assert.Equal("865", Text("Score"));
		Assert.True(p.transform.position.y > y + 0.1f);
		Push("trunEnd");
		Assert.Equal(1, m.Trun);
		Assert.Contains("se11 1", Engine.Played);
		Assert.False(Button("pr").Enable);
		// The enemy banner slides in; the enemy finds the player, fires and hands the turn back.
		GameObject banner = GameObject.Find("enemyTrunPrefab(Clone)");
		Engine.Run(1.2f);
		Assert.Equal(0f, banner.transform.position.x);
		Assert.True(Engine.RunUntil(() => m.Trun == 0, 30));
		Assert.Equal("8", Text("lifeView"));
		Assert.All(m.EneBalls, e => Assert.True(e.GetComponent<ball>().Ap <= 0));
		Assert.True(banner == null);
		Assert.Contains("se25 1", Engine.Played);
		Assert.Equal(1000, p.Ap);
		Assert.True(Button("pr").Enable);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscapePausesAndResumesAndMenuReturnsToTheHangar()
	{
		Begin();
		World.Enemy(World.Stage(1), "f1", 1, new Vector3(0, 3, 0));
		Sortie(1);
		Ready();
		World.Tap(KeyCode.Escape);
		Assert.True(m.isPause());
		Assert.Contains("se5 1", Engine.Played);
		Vector3 at = m.mainBall.transform.position;
		Engine.Press(KeyCode.UpArrow);
		Engine.Run(0.3f);
		Assert.Equal(at, m.mainBall.transform.position);
		Assert.Equal(1000, m.mainBall.Ap);
		World.Tap(KeyCode.Escape);
		Engine.Run(0.3f);
		Engine.Release(KeyCode.UpArrow);
		Assert.False(m.isPause());
		Assert.True(m.mainBall.Ap < 1000);
		World.Tap(KeyCode.Escape);
		World.Click(700, 400);
		Assert.False(m.isPause());
		// Menu from the pause during the clear's slow motion still leads back to stage select at full speed.
		Hit(m.EneBalls[0].transform, 100, 180, DefAction.None, 0);
		Assert.Equal(0.3f, Time.timeScale);
		World.Tap(KeyCode.Escape);
		World.Tap(KeyCode.Space);
		World.Settle();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(GlobalParam.GetInstance().stageSelectFlag);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}
}
