// Part of the plain stand-in for the Unity engine (see README): the player loop and the host's side.
// Unity itself is not rebuilt. Engine runs the scripts frame by frame on simulated time and input; the
// host (the example and the tests) registers assets and scenes, loads a scene, presses keys and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each frame advances a fixed 0.02 s scaled by timeScale, and the fixed step is also 0.02
		/// s. With a timeScale of 1, each frame runs exactly one FixedUpdate, whereas frame times
		/// vary in Unity.
		/// </summary>
		public const float FrameTime = 0.02f, FixedTime = 0.02f;
		public static string PrefsFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		public static bool Logging = true, QuitCalled;
		public static string OpenedUrl;
		public static readonly List<string> Played = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly Dictionary<string, object> assets = new Dictionary<string, object>();
		internal static readonly HashSet<GameObject> placeholders = new HashSet<GameObject>();
		internal static string pendingLevel;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
		static List<Component> deferredAwake;
		static float fixedAccumulator;

		// ---- the host's side ----

		public static void Reset(bool keepPrefs = false)
		{
			foreach (GameObject go in all.ToArray()) Remove(go);
			assets.Clear(); placeholders.Clear(); scenes.Clear(); routines.Clear(); doomed.Clear(); touching.Clear();
			pendingLevel = null; fixedAccumulator = 0;
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
			Input.held.Clear(); Input.down.Clear(); Input.axes.Clear(); Input.touches = new Touch[0]; Input.mousePosition = Vector3.zero;
			GUI.click = null; GUI.typed = null; GUI.enabled = true;
			Screen.width = 960; Screen.height = 544;
			Application.loadedLevelName = string.Empty; Application.systemLanguage = SystemLanguage.English;
			GUIUtility.systemCopyBuffer = string.Empty; QuitCalled = false; OpenedUrl = null; Played.Clear(); Errors.Clear();
			PlayerPrefs.Forget();
			if (!keepPrefs && File.Exists(PrefsFile)) File.Delete(PrefsFile);
		}

		// A prefab: an object outside the scene, registered under its name for Resources.Load.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name, null, true);
			assets[name] = go;
			return go;
		}
		public static GameObject Child(GameObject parent, string name) { return new GameObject(name, parent.transform, parent.root.asset); }
		// An asset under a name: an Object for Resources.Load, or an array of them for Resources.LoadAll.
		public static void Asset(string name, object asset) { assets[name] = asset; }
		// What LoadLevel builds for a scene name; names match without regard to case.
		public static void Scene(string name, Action build) { scenes[name] = build; }

		public static void Load(string name)
		{
			foreach (GameObject go in all.ToArray())
				if (go.inScene && go.transform.parent == null && !go.persistent) Remove(go);
			Application.loadedLevelName = name;
			deferredAwake = new List<Component>();
			try
			{
				Action build;
				// A name with no registered scene still clears the old scene and loads an empty
				// one; Unity refuses to load a level it does not know.
				if (scenes.TryGetValue(name, out build)) build();
			}
			finally
			{
				List<Component> created = deferredAwake;
				deferredAwake = null;
				foreach (Component c in created)
					if (!c.destroyed && c.gameObject.activeInHierarchy) Awake(c);
			}
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds / FrameTime - 1e-3); i > 0; i--) Frame();
		}
		public static bool RunUntil(Func<bool> done, float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds / FrameTime); i > 0 && !done(); i--) Frame();
			return done();
		}

		// Pressed keys are down for the next frame and held until released; mouse buttons are Mouse0 and Mouse1.
		public static void Press(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
		public static void Release(KeyCode key) { Input.held.Remove(key); }
		// A click for the next frame's GUI, at a point in GUI coordinates (origin top left).
		public static void Click(float x, float y)
		{
			GUI.click = new Vector2(x, y);
			Pointer(x, Screen.height - y);
		}
		// The mouse position in screen coordinates (origin bottom left).
		public static void Pointer(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
		public static void Touch(params Vector2[] points) { Input.touches = Array.ConvertAll(points, p => new Touch { position = p }); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		// Text typed into the next frame's text field.
		public static void Type(string text) { GUI.typed = text; }

		// ---- one frame: Start, FixedUpdate and physics, Update, coroutines, OnGUI for Layout and Repaint, then the end of frame ----

		public static void Frame()
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += FrameTime;
			float delta = Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += delta;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Running(b)) { b.started = true; Call(b, "Start", null, false); }
			for (fixedAccumulator += delta; fixedAccumulator >= FixedTime - 1e-6f; fixedAccumulator -= FixedTime)
			{
				Time.deltaTime = FixedTime;
				Each("FixedUpdate");
				Physics();
			}
			Time.deltaTime = delta;
			Each("Update");
			// A coroutine is dropped for good once its behaviour is disabled; Unity keeps a
			// disabled script's coroutines running and stops them only on deactivation or
			// destruction.
			foreach (Coroutine c in routines.ToArray())
				if (!Running(c.owner)) routines.Remove(c);
				else if (Time.frameCount >= c.resumeFrame && Time.time + 1e-5f >= c.resumeAt) Advance(c);
			// OnGUI gets only a Layout and a Repaint pass; Unity also runs it once for each input
			// event. Here a click or typed text stays set through both passes of the frame.
			foreach (EventType pass in new[] { EventType.Layout, EventType.Repaint })
			{
				Event.current.type = pass;
				GUI.enabled = true;
				GUI.color = Color.white;
				GUI.origins.Clear();
				Each("OnGUI");
			}
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time + 1e-5f) { doomed.Remove(d); Remove(d.Key); }
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			Input.down.Clear();
			GUI.click = null;
			GUI.typed = null;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour && c.awoken) found.Add((MonoBehaviour)c);
			return found;
		}
		static bool Running(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy; }
		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Running(b)) Call(b, message, null, false);
		}
		internal static List<GameObject> SceneObjects() { return all.FindAll(go => go.inScene); }

		// The most derived declaration of a message method is called, of any access.
		internal static void Call(Component c, string name, object arg, bool withArg)
		{
			string key = c.GetType().FullName + "." + name + withArg;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = c.GetType(); method == null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && (m.GetParameters().Length == 0 || withArg && m.GetParameters().Length == 1)) { method = m; break; }
				methods[key] = method;
			}
			if (method == null) return;
			try { method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
		}
		static void Fail(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e);
		}

		// ---- objects ----

		internal static Component Create(Type type, GameObject go)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(go);
			// The inspector leaves public strings and arrays empty, not null.
			if (!IsEngineType(type))
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.GetValue(c) == null && f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
					else if (f.GetValue(c) == null && f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			go.components.Add(c);
			return c;
		}
		static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly && t.Namespace == "UnityEngine"; }

		internal static void Awake(Component c)
		{
			if (c.awoken) return;
			if (deferredAwake != null) { deferredAwake.Add(c); return; }
			c.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake", null, false);
		}
		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) if (!c.destroyed) Awake(c);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj != null) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		static void Remove(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
				foreach (Component k in go.components) k.destroyed = true;
				go.transform.SetParent(null, false);
				all.Remove(go);
			}
			else if (c is Transform) return;
			else if (c != null) c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}
		internal static void Keep(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.root.persistent = true;
		}

		// Copies the object with its children and components; scripts keep their public fields.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			if (position != null)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			AwakeTree(copy);
			return map[original];
		}
		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, parent, false);
			go.tag = source.tag;
			go.active = source.active;
			go.transform.localPos = source.transform.localPos;
			go.transform.localRot = source.transform.localRot;
			go.transform.localScl = source.transform.localScl;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) map[c] = Create(c.GetType(), go);
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || IsEngineType(t)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Array array = value as Array;
			Object mapped;
			if ((object)o != null && map.TryGetValue(o, out mapped)) return mapped;
			if (value is Material) return new Material { color = ((Material)value).color };
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			// A serializable class is cloned shallowly, so objects it holds are shared with the
			// original, whereas Unity's serialization copies them in depth.
			if (value != null && !(value is string) && value.GetType().IsClass && value.GetType().IsSerializable && (object)o == null)
				return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
			return value;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Advance(c);
			return c;
		}
		// WaitForSeconds waits game time; null or a number waits one frame.
		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Fail(e); more = false; }
			if (!more) { routines.Remove(c); return; }
			// Only WaitForSeconds waits beyond one frame; a yielded Coroutine or WaitForEndOfFrame
			// also resumes next frame, while Unity waits for the coroutine to finish.
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
			c.resumeFrame = Time.frameCount + 1;
		}

		// ---- physics: bodies move, and boxes that begin or stop overlapping get their messages ----

		internal static List<Collider2D> Colliders()
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider2D && ((Collider2D)c).enabled) found.Add((Collider2D)c);
			return found;
		}
		internal static Bounds BoundsOf(Transform t)
		{
			// The box ignores rotation and sprite size: a unit square scaled by lossyScale, so a
			// scale of (2, -3) spans 2 by 3 around the position.
			Vector3 s = t.lossyScale;
			return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
		}
		internal static bool SegmentHits(Vector2 start, Vector2 end, Bounds b, out float t)
		{
			float near = 0, far = 1;
			float[] s = { start.x, start.y }, d = { end.x - start.x, end.y - start.y }, min = { b.min.x, b.min.y }, max = { b.max.x, b.max.y };
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (s[i] < min[i] || s[i] > max[i]) { t = 0; return false; }
					continue;
				}
				float t1 = (min[i] - s[i]) / d[i], t2 = (max[i] - s[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near <= far;
		}

		static void Physics()
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy && go.rigidbody2D != null) go.rigidbody2D.Step(FixedTime);
			List<Collider2D> cs = Colliders();
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider2D a = cs[i], b = cs[j];
					if (a.gameObject == b.gameObject || a.rigidbody2D == null && b.rigidbody2D == null || !a.bounds.Intersects(b.bounds)) continue;
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter2D", b);
						b.gameObject.SendMessage("OnTriggerEnter2D", a);
					}
					else
					{
						a.gameObject.SendMessage("OnCollisionEnter2D", Collision(a, b));
						b.gameObject.SendMessage("OnCollisionEnter2D", Collision(b, a));
					}
				}
			// Only enter messages and OnCollisionExit2D are sent; Unity also sends OnTriggerExit2D
			// and the Stay messages.
			foreach (Tuple<Collider2D, Collider2D> pair in touching)
				if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null && !pair.Item1.isTrigger && !pair.Item2.isTrigger)
				{
					pair.Item1.gameObject.SendMessage("OnCollisionExit2D", Collision(pair.Item1, pair.Item2));
					pair.Item2.gameObject.SendMessage("OnCollisionExit2D", Collision(pair.Item2, pair.Item1));
				}
			touching = now;
		}
		static Collision2D Collision(Collider2D self, Collider2D other)
		{
			Vector2 v1 = self.rigidbody2D != null ? self.rigidbody2D.velocity : Vector2.zero;
			Vector2 v2 = other.rigidbody2D != null ? other.rigidbody2D.velocity : Vector2.zero;
			// The contact point is the midpoint of the two objects' positions, not where their
			// shapes meet.
			Vector2 point = (self.transform.position + other.transform.position) / 2;
			return new Collision2D { gameObject = other.gameObject, relativeVelocity = v1 - v2, contacts = new[] { new ContactPoint2D { point = point } } };
		}
	}
}
