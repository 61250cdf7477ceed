// Stand-in for the Unity engine: application, log, time, layers, input set by the host, and saved settings kept in a file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isMobilePlatform { get; set; }
		/// <summary>
		/// Always true here, whereas Unity gives false outside play mode in the editor.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; private set; }

		/// <summary>
		/// Only records the name and logs it; unlike Unity, no scene is loaded.
		/// </summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Debug.Log("LoadLevel " + name);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};
		static int next = 8;

		public int value;

		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static implicit operator int(LayerMask mask) { return mask.value; }

		/// <summary>
		/// An unknown name gets the next free number from 8 upward and keeps it, whereas Unity
		/// returns -1 for an undefined layer.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (!layers.TryGetValue(layerName, out layer))
			{
				layer = next++;
				layers[layerName] = layer;
			}
			return layer;
		}
	}

	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Space }

	public enum TouchPhase { Began, Moved }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly bool[] mouseHeld = new bool[3];
		public static readonly bool[] mouseDown = new bool[3];
		public static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>
		/// An axis that was never set gives 0 here, whereas Unity throws for an axis that is not
		/// set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }

		internal static void EndFrame()
		{
			keysDown.Clear();
			Array.Clear(mouseDown, 0, mouseDown.Length);
		}

		internal static void Reset()
		{
			EndFrame();
			keysHeld.Clear();
			axes.Clear();
			touches.Clear();
			Array.Clear(mouseHeld, 0, mouseHeld.Length);
			mousePosition = Vector3.zero;
		}
	}

	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(file, lines);
		}
	}
}
