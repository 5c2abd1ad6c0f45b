using UnityEngine;
using System;
using System.Collections;

//	画面フェードクラス
public class FadeCamera : SingletonMonoBehaviour<FadeCamera> {
	//	黒の濃さ（0で透明、1で真っ黒）
	private float alpha = 0;

	void Awake () {
		// Lives on across scenes like SoundManager, so a fade-in can follow the scene it faded out of.
		if (CheckInstance()) {
			DontDestroyOnLoad(gameObject);
		}
	}

	//	透明から黒へ
	public void FadeOut(float time, Action action) {
		StartCoroutine(Fade(0, 1, time, action));
	}

	//	黒から透明へ
	public void FadeIn(float time, Action action) {
		StartCoroutine(Fade(1, 0, time, action));
	}

	IEnumerator Fade(float from, float to, float time, Action action) {
		for (float t = 0; t < time; t += Time.deltaTime) {
			alpha = Mathf.Lerp(from, to, t / time);
			yield return null;
		}
		alpha = to;
		if (action != null) {
			action();
		}
	}

	void OnGUI () {
		GUI.color = new Color(0, 0, 0, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
	}
}
