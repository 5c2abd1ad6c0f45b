// The start: the host's part that Unity does. It loads the first scene, Titol, with the objects that scene
// holds (Main Camera, SoundManager with blank clips, FadeCamera and the title script), runs frames on game
// time, presses Start once the title's buttons show, and prints what happened.
using System;
using UnityEngine;

static class Program
{
	static AudioClip[] Clips(string prefix, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(prefix + i);
		return clips;
	}

	static void Main()
	{
		Engine.Scene("Titol", () =>
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
			sound.BGM = Clips("bgm", 4);
			sound.SE = Clips("se", 31);
			new GameObject("FadeCamera").AddComponent<FadeCamera>();
			new GameObject("titol").AddComponent<titol>();
		});
		Engine.Load("Titol");
		Engine.Run(1.1f);
		Console.WriteLine("scene: " + Application.loadedLevelName + ", music: " + Engine.Played[0]);
		Engine.Press(KeyCode.Space);
		Engine.Frame();
		Engine.Release(KeyCode.Space);
		Engine.RunUntil(() => !ClassTool.FadeFlag, 3f);
		Console.WriteLine("pressed Start; scene loaded: " + Application.loadedLevelName);
	}
}
