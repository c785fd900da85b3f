// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which is not to be had here.
// It holds only the members that the two scripts and the start call; the start plays the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public class Component {
		public GameObject gameObject;
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {}

	public class GameObject {
		public string name;
		public bool activeInHierarchy;
		readonly List<Component> components = new List<Component>();
		public GameObject(string name) { this.name = name; }
		public void SetActive(bool value) { activeInHierarchy = value; }
		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component { return (T)components.Find(c => c is T); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public struct Vector3 {}

	public class Transform {
		public Vector3 localPosition;
	}

	public class Camera {
		public static Camera main;
		public Transform transform = new Transform();
		public float farClipPlane = 1000f;
	}

	public class Terrain {
		public static Terrain activeTerrain;
		public float detailObjectDensity = 1f;
	}

	public static class RenderSettings {
		public static float fogStartDistance, fogEndDistance;
	}

	public enum QualityLevel { Fastest, Fast, Simple }

	public static class QualitySettings {
		public static QualityLevel currentLevel = QualityLevel.Simple;
	}

	public enum KeyCode { Escape }

	/// <summary>The start sets what is pressed in the current frame.</summary>
	public static class Input {
		public static bool mouseButtonUp;
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseButtonUp; }
	}

	/// <summary>The start sets deltaTime to timeScale/60 and counts frameCount at each frame.</summary>
	public static class Time {
		public static float deltaTime, timeScale = 1f;
		public static int frameCount;
	}

	/// <summary>What the stand-ins did that a player would hear or see outside the scene: sounds,
	/// ads and opened URLs, as lines of text.</summary>
	public static class Reported {
		public static readonly List<string> lines = new List<string>();
	}

	public class AudioClip {
		public string name;
		public AudioClip(string name) { this.name = name; }
	}

	public static class AudioSource {
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Reported.lines.Add("sound " + clip.name); }
	}

	/// <summary>LoadLevel and Quit are requests: the start loads the scene or quits after the command.</summary>
	public static class Application {
		public static int targetFrameRate, loadedLevel;
		public static int levelRequested = -1;
		public static bool quitRequested;
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { Reported.lines.Add("url " + url); }
		public static void LoadLevel(int index) { levelRequested = index; }
	}

	/// <summary>Ints and floats by key, loaded from and saved to a plain file of "key int|float value" lines.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) {
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f) {
			object value;
			return values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Load(string path) {
			DeleteAll();
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] part = line.Split(' ');
				if (part[1] == "int")
					SetInt(part[0], int.Parse(part[2], CultureInfo.InvariantCulture));
				else
					SetFloat(part[0], float.Parse(part[2], CultureInfo.InvariantCulture));
			}
		}

		public static void Save(string path) {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
				lines.Add(pair.Key + (pair.Value is int ? " int " : " float ") + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			File.WriteAllLines(path, lines);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Image : Behaviour {
		public Color color = new Color(1f, 1f, 1f, 1f);
		public float fillAmount = 1f;
	}
}
