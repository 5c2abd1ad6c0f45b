// Stand-in for the CameraFade script: a small working replacement written from its callers. It waits the
// delay, fades the colour's strength in or out over fadeTime of game time, then calls onFinish.
using System;
using System.Collections;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	Color color;
	float strength;

	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action OnFadeFinish)
	{
		CameraFade fade = new GameObject("CameraFade").AddComponent<CameraFade>();
		fade.color = newScreenOverlayColor;
		fade.StartCoroutine(fade.Fade(isFadeIn, fadeDuration, fadeDelay, OnFadeFinish));
	}

	IEnumerator Fade(bool isFadeIn, float duration, float delay, Action onFinish)
	{
		strength = isFadeIn ? 1 : 0;
		yield return new WaitForSeconds(delay);
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			strength = isFadeIn ? 1 - t / duration : t / duration;
			yield return null;
		}
		strength = isFadeIn ? 0 : 1;
		if (onFinish != null) onFinish();
	}

	void OnGUI()
	{
		GUI.color = new Color(color.r, color.g, color.b, color.a * strength);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
	}
}
