// Stand-in for the iTween tweening library: a small working replacement written from the game's calls.
// A tween is a component on its target: it moves the named values (scale, position, rotation z, colour
// alpha, or a shake around the start position) from where they are to the target over `time` seconds of
// game time (1 s when none is given) along the ease, sends `oncomplete` with `oncompleteparams` at the
// end, and starts over from the start values when it loops.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutBounce, easeInBack, easeOutBounce }
	public enum LoopType { none, loop }

	static readonly string[] Keys = { "x", "y", "z", "a" };
	string kind;
	Hashtable args;
	float[] from, to;
	float time = 1f, elapsed;
	EaseType ease = EaseType.linear;
	bool loop, done;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "position", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotation", args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }

	// A new tween of the same kind replaces the running one, unless it asks for the same thing.
	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.done || running.kind != kind) continue;
			if (Same(running.args, args)) return;
			running.done = true;
			Destroy(running);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		if (args.ContainsKey("time")) tween.time = System.Convert.ToSingle(args["time"]);
		if (args.ContainsKey("easetype")) tween.ease = (EaseType)args["easetype"];
		tween.loop = args.ContainsKey("looptype") && (LoopType)args["looptype"] == LoopType.loop;
		tween.from = tween.Get();
		tween.to = (float[])tween.from.Clone();
		for (int i = 0; i < Keys.Length; i++)
			if (args.ContainsKey(Keys[i])) tween.to[i] = System.Convert.ToSingle(args[Keys[i]]);
		if (kind == "rotation") tween.to[2] = tween.from[2] + Mathf.DeltaAngle(tween.from[2], tween.to[2]);
	}
	static bool Same(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry e in a)
			if (!b.ContainsKey(e.Key) || !Equals(e.Value, b[e.Key])) return false;
		return true;
	}

	float[] Get()
	{
		Transform t = transform;
		switch (kind)
		{
			case "scale": return new[] { t.localScale.x, t.localScale.y, t.localScale.z, 0 };
			case "rotation": return new[] { t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z, 0 };
			case "color":
				Color c = Tint();
				return new[] { c.r, c.g, c.b, c.a };
			default: return new[] { t.position.x, t.position.y, t.position.z, 0 };
		}
	}
	Color Tint()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr != null) return sr.color;
		return renderer != null ? renderer.material.color : Color.white;
	}
	void Set(float[] v)
	{
		switch (kind)
		{
			case "scale": transform.localScale = new Vector3(v[0], v[1], v[2]); break;
			case "rotation": transform.eulerAngles = new Vector3(v[0], v[1], v[2]); break;
			case "color":
				Color c = new Color(v[0], v[1], v[2], v[3]);
				SpriteRenderer sr = GetComponent<SpriteRenderer>();
				if (sr != null) sr.color = c;
				else if (renderer != null) renderer.material.color = c;
				break;
			default: transform.position = new Vector3(v[0], v[1], v[2]); break;
		}
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(time <= 0 ? 1 : elapsed / time), e = Ease(ease, t);
		float[] v = new float[4];
		for (int i = 0; i < 4; i++)
			v[i] = kind == "shake"
				? from[i] + (t < 1 ? to[i] * (1 - t) * Random.Range(-1f, 1f) : 0)
				: from[i] + (to[i] - from[i]) * e;
		Set(v);
		if (t < 1) return;
		if (loop) elapsed = 0;
		else { done = true; Destroy(this); }
		if (args.ContainsKey("oncomplete")) gameObject.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
			case EaseType.easeOutBounce: return Bounce(t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
			default: return t;
		}
	}
	static float Bounce(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
