using UnityEngine;
using Xunit;

public class BattleTests
{
	main m;
	ball player, enemy;

	// Stage 1 with one enemy; the player's aircraft f0 has 2 in stock.
	void Sortie()
	{
		World.Fresh();
		player = World.Aircraft("f0");
		GameObject stage = World.Stage(1);
		enemy = World.Enemy(stage, "f1", 1, new Vector3(0, 3, 0));
		GlobalParam.GetInstance().stageSelectFlag = true;
		World.Open("main", () => { World.Common(new[] { player }); m = World.Battle(); });
		GlobalParam.GetInstance().unlock[0] = 2;
		World.Tap(KeyCode.Space);
	}

	[Fact]
	public void StartSpawnsTheAircraftAndTakesOneFromStock()
	{
		Sortie();
		Assert.False(m.isMenu());
		Assert.Equal("f0(Clone)", m.mainBall.gameObject.name);
		Assert.Equal(1, PlayerPrefsInt("unlock0"));
		Assert.True(GameObject.Find("pr").renderer.enabled);
		Assert.Equal(2, m.AllBalls.Length);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void KeysMoveAndEndTurnPassesToTheEnemyAndBack()
	{
		Sortie();
		Engine.Run(3f);
		Assert.False(m.isStarted);
		ball p = m.mainBall;
		Vector3 start = p.transform.position;
		int ap = p.Ap;
		Engine.Press(KeyCode.UpArrow);
		Engine.Run(0.5f);
		Engine.Release(KeyCode.UpArrow);
		System.Console.WriteLine("pos " + start + " -> " + p.transform.position + " ap " + ap + " -> " + p.Ap);
		Assert.True(p.transform.position.y > start.y + 0.1f);
		Assert.True(p.Ap < ap);
		GameObject.Find("trunEnd").GetComponent<SButton>().key = KeyCode.JoystickButton5;
		World.Tap(KeyCode.JoystickButton5);
		Engine.Frame();
		Assert.Equal(1, m.Trun);
		bool back = Engine.RunUntil(() => m.Trun == 0, 30f);
		foreach (var e in Engine.Errors) System.Console.WriteLine(e);
		System.Console.WriteLine("enemy ap " + m.AllBalls[1].Ap + " action " + m.AllBalls[1].enemyAction);
		Assert.True(back);
		Assert.Empty(Engine.Errors);
	}

	static int PlayerPrefsInt(string key) { return PlayerPrefs.GetInt(key); }
}
