// Part of the plain stand-in for the Unity engine (see README): screen, time, application, saves, input,
// immediate-mode GUI and resources. Input comes from the host through Engine; GUI draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class UnityException : Exception { }
	public class MissingReferenceException : Exception { }

	public enum SystemLanguage { English, Japanese }
	public enum TextAnchor { MiddleCenter }

	/// <summary>
	/// Numbered from 0 in order, not with Unity's values (Space is 32 there), so an int cast to
	/// KeyCode gives another key.
	/// </summary>
	public enum KeyCode
	{
		None, Space, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0, Mouse1,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed starting size; SetResolution only stores w and h and ignores the fullscreen flag
		/// and refresh rate, where Unity changes the real display.
		/// </summary>
		public static int width = 960, height = 544;
		public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) { width = w; height = h; }
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup, timeScale = 1f;
		public static int frameCount;
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate;
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.QuitCalled = true; }
		public static void OpenURL(string url) { Engine.OpenedUrl = url; }
	}

	public static class Debug
	{
		/// <summary>
		/// Prints only when Engine.Logging is set; Unity always logs.
		/// </summary>
		public static void Log(object message) { if (Engine.Logging) Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer = string.Empty;
	}

	// Kept in a file, so that a later run reads them back.
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;
		static Store Data
		{
			get
			{
				if (store == null)
					store = File.Exists(Engine.PrefsFile) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(Engine.PrefsFile)) : new Store();
				return store;
			}
		}
		internal static void Forget() { store = null; }

		public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key); }
		public static int GetInt(string key) { int v; return Data.Ints.TryGetValue(key, out v) ? v : 0; }
		public static string GetString(string key) { string v; return Data.Strings.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetInt(string key, int value) { Data.Ints[key] = value; }
		public static void SetString(string key, string value) { Data.Strings[key] = value; }
		/// <summary>
		/// Only this call writes the file; Unity also writes prefs when the application quits.
		/// </summary>
		public static void Save() { File.WriteAllText(Engine.PrefsFile, JsonSerializer.Serialize(Data)); }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }

		static KeyCode Named(string name)
		{
			switch (name)
			{
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Named(name)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Named(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Only Fire1, tied to Mouse0, is known; any other name gives false, where Unity throws for
		/// a button not set up in its input settings.
		/// </summary>
		public static bool GetButton(string name) { return name == "Fire1" && GetKey(KeyCode.Mouse0); }
		/// <summary>
		/// An axis with no value set gives 0 here; Unity throws for an axis name not set up.
		/// </summary>
		public static float GetAxisRaw(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
	}

	public class GUISkin : Object { }

	// The GUI event that OnGUI is handling: the engine calls OnGUI once for each event of a frame.
	public enum EventType { Layout, Repaint }
	public class Event
	{
		public static Event current = new Event();
		public EventType type;
	}

	// Immediate-mode GUI: a click lands on the first enabled control that holds it, inside the groups
	// and scroll views open around it; typed text goes to the first text field.
	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static bool enabled = true;
		public static Color color = Color.white;
		internal static readonly Stack<Vector2> origins = new Stack<Vector2>();
		internal static Vector2? click;
		internal static string typed;

		static bool Hit(Rect r)
		{
			if (!enabled || click == null) return false;
			Vector2 o = origins.Count > 0 ? origins.Peek() : Vector2.zero;
			if (!new Rect(r.x + o.x, r.y + o.y, r.width, r.height).Contains(click.Value)) return false;
			click = null;
			return true;
		}
		public static bool Button(Rect position, string text) { return Hit(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Hit(position); }
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			if (!enabled || typed == null) return text;
			text += typed;
			typed = null;
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			Vector2? at = click;
			if (texts.Length == 0 || !Hit(position)) return selected;
			Vector2 o = origins.Count > 0 ? origins.Peek() : Vector2.zero;
			int rows = (texts.Length + xCount - 1) / xCount;
			int row = (int)((at.Value.y - o.y - position.y) / (position.height / rows));
			int column = (int)((at.Value.x - o.x - position.x) / (position.width / xCount));
			return Math.Min(row * xCount + column, texts.Length - 1);
		}
		public static void BeginGroup(Rect position)
		{
			Vector2 o = origins.Count > 0 ? origins.Peek() : Vector2.zero;
			origins.Push(o + new Vector2(position.x, position.y));
		}
		public static void EndGroup() { origins.Pop(); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			BeginGroup(new Rect(position.x - scrollPosition.x, position.y - scrollPosition.y, 0, 0));
			return scrollPosition;
		}
		public static void EndScrollView() { EndGroup(); }
	}

	// Registered assets stay outside the scene; a name with nothing registered gives a blank placeholder.
	public static class Resources
	{
		public static T Load<T>(string name) where T : Object
		{
			Object asset = Load(name, typeof(T));
			return asset as T;
		}
		public static Object Load(string name) { return Load(name, typeof(GameObject)); }
		static Object Load(string name, Type type)
		{
			object found;
			if (!Engine.assets.TryGetValue(name, out found))
			{
				found = new GameObject(name, null, true);
				Engine.assets[name] = found;
				Engine.placeholders.Add((GameObject)found);
			}
			GameObject go = found as GameObject;
			if (go == null || type == typeof(GameObject) || type == typeof(Object)) return found as Object;
			if (go.GetComponent(type) == null && Engine.placeholders.Contains(go)) go.AddComponent(type);
			return go.GetComponent(type);
		}
		public static T[] LoadAll<T>(string name) where T : Object
		{
			object found;
			// Only an array registered under exactly this name is found; Unity loads every asset
			// of type T in the folder at that path.
			return Engine.assets.TryGetValue(name, out found) && found is T[] ? (T[])found : new T[0];
		}
	}
}
