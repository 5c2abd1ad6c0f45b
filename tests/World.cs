// Builds what the game's scenes and prefabs would hold, on the engine stand-in, for the tests.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class World
{
	// A new run: an empty world and save, the game's static flags as at start, and the title scene's
	// lasting objects (SoundManager and FadeCamera).
	public static SoundManager Fresh()
	{
		Engine.PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json");
		Engine.Reset();
		Engine.Logging = false;
		ClassTool.FadeFlag = false;
		ClassTool.MessageFlag = false;
		ClassTool.ButtonVisible = true;
		UnityEngine.Random.seed = 7;
		SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		sound.BGM = Clips("bgm", 4);
		sound.SE = Clips("se", 31);
		new GameObject("FadeCamera").AddComponent<FadeCamera>();
		return sound;
	}

	public static AudioClip[] Clips(string prefix, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(prefix + i);
		return clips;
	}

	public static GameObject Obj(string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}
	public static TextMesh Text(string name) { return Obj(name, typeof(Renderer), typeof(TextMesh)).GetComponent<TextMesh>(); }
	public static void Cameras()
	{
		Obj("Main Camera", typeof(Camera)).tag = "MainCamera";
		Obj("Camera", typeof(Camera));
	}

	// Registers the scene and loads it now, as Unity does at start.
	public static void Open(string scene, Action build)
	{
		Engine.Scene(scene, build);
		Engine.Load(scene);
		Engine.Frame();
	}

	public static void Click(float x, float y)
	{
		Engine.Click(x, y);
		Engine.Frame();
	}
	public static void Tap(KeyCode key)
	{
		Engine.Press(key);
		Engine.Frame();
		Engine.Release(key);
	}
	// Waits for the fade of ClassTool.LoadLevel to bring the next scene in.
	public static void Settle() { Engine.RunUntil(() => !ClassTool.FadeFlag, 3f); }

	// The message box prefab: a box with a text child.
	public static void MessageBoxPrefab()
	{
		GameObject box = Engine.Prefab("messageBox");
		box.AddComponent<Renderer>();
		box.AddComponent<messageBox>();
		GameObject text = Engine.Child(box, "text");
		text.AddComponent<Renderer>();
		text.AddComponent<TextMesh>();
	}
	public static string Shown(messageBox box) { return box.transform.GetChild(0).GetComponent<TextMesh>().text; }
	public static messageBox OpenBox() { return UnityEngine.Object.FindObjectOfType(typeof(messageBox)) as messageBox; }

	// An aircraft prefab as plBalls and the stages hold them.
	public static ball Aircraft(string name)
	{
		GameObject go = Engine.Prefab(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<PolygonCollider2D>();
		ball b = go.AddComponent<ball>();
		b.name = name;
		b.objectName = new[] { "plBall", "eneBall" };
		b.prBullet = Bullet(name + "Shot");
		b.subBullet = b.prBullet;
		return b;
	}
	// A trigger shot prefab of the given kind (commonShot when none is given).
	public static commonShot Bullet(string name, Type kind = null)
	{
		GameObject go = Engine.Prefab(name);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<Collider2D>().isTrigger = true;
		go.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		commonShot shot = (commonShot)go.AddComponent(kind ?? typeof(commonShot));
		shot.ExplPrefab = Engine.Prefab("expl");
		return shot;
	}
	public static OptionData Option(string name, OptionAction action)
	{
		GameObject go = Engine.Prefab("option" + name);
		go.AddComponent<SpriteRenderer>();
		OptionData o = go.AddComponent<OptionData>();
		o.name = name;
		o.Action = action;
		o.button = action != OptionAction.None;
		return o;
	}
	public static commonData Common(ball[] aircraft, params OptionData[] options)
	{
		commonData data = Obj("commonData").AddComponent<commonData>();
		data.plBalls = Array.ConvertAll(aircraft, b => b.gameObject);
		data.optionData = options.Length > 0 ? options : new[] { Option("none", OptionAction.None) };
		return data;
	}

	// An enemy inside a stage prefab, with its life bar as its last child.
	public static ball Enemy(GameObject stage, string name, int type, Vector3 position)
	{
		GameObject go = Engine.Child(stage, name);
		go.tag = "eneBall";
		go.transform.position = position;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<PolygonCollider2D>();
		Engine.Child(go, "lifeBar").AddComponent<SpriteRenderer>();
		ball b = go.AddComponent<ball>();
		b.name = name;
		b.Type = type;
		b.objectName = new[] { "plBall", "eneBall" };
		return b;
	}

	// The battle scene "main": the HUD and cameras the scripts find, the main script and commonData.
	public static main Battle()
	{
		Cameras();
		foreach (string name in new[] { "disp", "ap", "life", "lifeRed", "wingman", "yazirusi", "ui", "uiLR", "RedFlareFX_Loop", "scoop", "bar", "Message" })
			Obj(name, typeof(SpriteRenderer));
		foreach (string name in new[] { "pr", "sub", "def1", "def2", "autoSw", "trunEnd", "option" })
			Obj(name, typeof(SpriteRenderer), typeof(SButton));
		foreach (string name in new[] { "Score", "lifeView", "def1Per", "def2Per", "Stage" })
			Text(name);
		GameObject banner = Engine.Prefab("barPrefab");
		banner.AddComponent<bar>();
		GameObject enemyBanner = Engine.Prefab("enemyTrunPrefab");
		Engine.Child(enemyBanner, "sikou");
		enemyBanner.AddComponent<enemyTrun>();
		GameObject damage = Engine.Prefab("damegeView");
		damage.AddComponent<Renderer>();
		damage.AddComponent<TextMesh>();
		damage.AddComponent<damegeView>();
		GameObject go = Obj("main", typeof(LineRenderer));
		main m = go.AddComponent<main>();
		m.maxstage = 3;
		m.bar = banner;
		m.enemyTrun = enemyBanner;
		m.wingmanTrun = Engine.Prefab("wingmanTrun");
		return m;
	}
	// A stage prefab, registered as Resources.Load finds it.
	public static GameObject Stage(int number)
	{
		return Engine.Prefab(string.Format("stage{0:00}", number));
	}
}
