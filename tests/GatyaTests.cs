using UnityEngine;
using Xunit;

public class GatyaTests
{
	TextMesh info, total, stake0;

	// The development scene with two aircraft (made after World.Fresh); the save as the
	// laboratory left it.
	void Gatya(int score, bool firstVisit, ball f0, ball f1)
	{
		World.MessageBoxPrefab();
		Engine.Prefab("yubi").AddComponent<SpriteRenderer>();
		for (int i = 0; i < 3; i++) Engine.Prefab("bet" + i).tag = "bet";
		GlobalParam gp = GlobalParam.GetInstance();
		gp.Load();
		gp.score = score;
		gp.infoCount = firstVisit ? 0 : 1;
		World.Open("Gatya", () => {
			World.Cameras();
			World.Common(new[] { f0, f1 });
			World.Obj("mystical_01");
			World.Obj("sprite0", typeof(SpriteRenderer));
			info = World.Text("info");
			total = World.Text("info2");
			stake0 = World.Text("bet0");
			World.Text("bet1");
			World.Text("bet2");
			World.Obj("Gatya", typeof(Gatya)).GetComponent<Gatya>().GatyaTexture = new Texture2D[3];
		});
	}
	static ball Plane(string name, int rare, params int[] gatya)
	{
		ball b = World.Aircraft(name);
		b.Rare = rare;
		if (gatya.Length > 0) b.gatya = gatya;
		return b;
	}
	static string Close()
	{
		string shown = World.Shown(World.OpenBox());
		World.Tap(KeyCode.Mouse0);
		Engine.Frame();
		return shown;
	}
	static void Stake(int i) { World.Click(192 + 160 * i, 408); }
	static void Confirm() { World.Click(720, 408); }

	// Rare 6 weighs nothing; f1's pattern equals the stake {1,0,0}, so it weighs 1000.
	[Fact]
	public void HintsThenAStakeDevelopsTheAircraftOfItsPattern()
	{
		World.Fresh();
		Gatya(100, true, Plane("f0", 6), Plane("f1", 6, 1, 0, 0));
		Assert.Equal("When investment", Close());
		Assert.Equal("To match the funds will be developed", Close());
		Assert.Equal("After the investment, to determine", Close());
		Assert.Null(World.OpenBox());
		// By key: each press counts once, however many GUI events the frame has.
		World.Tap(KeyCode.JoystickButton2);
		Assert.Equal("10GOLD", stake0.text);
		Assert.Equal("88GOLD", total.text);
		Assert.Single(GameObject.FindGameObjectsWithTag("bet"));
		World.Tap(KeyCode.Space);
		Assert.Null(World.OpenBox());
		Assert.Empty(GameObject.FindGameObjectsWithTag("bet"));
		Engine.Run(1.2f);
		Assert.Equal("f1", info.text);
		Assert.Equal("Machine available", total.text);
		Assert.Equal(88, PlayerPrefs.GetInt("score"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlock1"));
		Assert.Equal(1, PlayerPrefs.GetInt("infoCount"));
		Assert.Contains("se28 1", Engine.Played);
		World.Click(905, 489);
		World.Settle();
		Assert.Equal("Laboratory", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	// Stakes cost 10^level each, up to level 4; f1 (Rare 5) weighs 1, f0 (Rare 6, pattern
	// unmatched) nothing for all its captures, so the draw 0 falls to f1.
	[Fact]
	public void StakesCostTenToTheLevelCapAtFourAndRefuseWithoutGold()
	{
		World.Fresh();
		PlayerPrefs.SetInt("unlock0", 1);
		PlayerPrefs.SetInt("capture0", 1000);
		Gatya(10003, false, Plane("f0", 6, 0, 1, 0), Plane("f1", 5));
		Confirm();
		Assert.Equal("Please take the money", Close());
		for (int i = 0; i < 4; i++) Stake(0);
		Assert.Equal("10000GOLD", stake0.text);
		Assert.Equal("1GOLD", total.text);
		Stake(0);
		Assert.Equal("The maximum amount", Close());
		Stake(1);
		Assert.Equal("Do not have enough money", Close());
		Confirm();
		Assert.Equal(1, PlayerPrefs.GetInt("score"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlock0"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlock1"));
		Assert.Empty(Engine.Errors);
	}
}
