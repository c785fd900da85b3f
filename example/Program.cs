// The start: a console program that plays the Unity engine's part. It builds the menu scene (0)
// or a game scene (1 by day, 2 by night) in code, calls Awake, Start, Update and LateUpdate as
// Unity does, routes taps, keys, button clicks and the statics that the scenes' other scripts
// write, and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Engine {

	public static MonoBehaviour script;

	/// <summary>Buttons that a method is tied to: a press of a disabled or non-interactable one does nothing.</summary>
	static readonly Dictionary<string, string> BUTTON_OF = new Dictionary<string, string> {
		{ "NEW_BUGGY", "NEW_BUGGY_BUTTON" },
		{ "IMPROVE_MAX_SPEED", "BUTTON1" },
		{ "IMPROVE_BRAKE_POWER", "BUTTON2" },
		{ "IMPROVE_ENGINE_POWER", "BUTTON3" },
		{ "IMPROVE_STEER_CONTROL", "BUTTON4" },
		{ "EXIT_NEWLEVEL_MENU", "EXIT_BUTTON" },
	};

	/// <summary>The world objects; the other GameObject fields are UI panels, which start hidden.</summary>
	static readonly string[] SHOWN_AT_START = { "KANISTRA_OBJ", "AMBINET_SND", "BUGGY1", "BUGGY2", "AI_BUGGY1", "AI_BUGGY2", "AI_BUGGY3", "AI_BUGGY4", "ANIMALS" };

	public static void LoadScene(int index) {
		Application.loadedLevel = index;
		Application.levelRequested = -1;
		Camera.main = new Camera();
		Terrain.activeTerrain = index == 0 ? null : new Terrain();
		GameObject holder = new GameObject("SCENE");
		script = (MonoBehaviour)holder.AddComponent(index == 0 ? typeof(MENU_CONTROL) : typeof(GAME_MANAGER));
		foreach (FieldInfo field in Fields()) {
			GameObject obj = new GameObject(field.Name);
			obj.SetActive(field.FieldType != typeof(GameObject) || Array.IndexOf(SHOWN_AT_START, field.Name) >= 0);
			if (field.FieldType == typeof(GameObject))
				field.SetValue(script, obj);
			else if (field.FieldType == typeof(AudioClip))
				field.SetValue(script, new AudioClip(field.Name));
			else
				field.SetValue(script, obj.AddComponent(field.FieldType));
		}
		if (index == 0)
			((MENU_CONTROL)script).NEW_BUGGY_BUTTON.enabled = false;
		Call("Awake");
		Call("Start");
	}

	public static void Frame() {
		Time.deltaTime = Time.timeScale / 60f;
		Time.frameCount++;
		Call("Update");
		Call("LateUpdate");
		Input.mouseButtonUp = false;
		Input.keysHeld.Clear();
	}

	/// <summary>Runs one typed command; a scene load or quit that it asked for follows it.</summary>
	public static void Run(string line) {
		string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (word.Length == 0 ? "" : word[0]) {
			case "frames":
				for (int i = int.Parse(word[1]); i > 0; i--)
					Frame();
				break;
			case "tap":
				Input.mouseButtonUp = true;
				Frame();
				break;
			case "key":
				Input.keysHeld.Add(Enum.Parse<KeyCode>(word[1]));
				Frame();
				break;
			case "click":
				Click(word[1]);
				break;
			case "set":
				int dot = word[1].LastIndexOf('.');
				FieldInfo field = typeof(GAME_MANAGER).Assembly.GetType(word[1].Substring(0, dot)).GetField(word[1].Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
				field.SetValue(null, Convert.ChangeType(word[2], field.FieldType, CultureInfo.InvariantCulture));
				break;
			default:
				Reported.lines.Add("unknown command: " + line);
				break;
			}
		}
		catch (Exception e) {
			Reported.lines.Add("cannot run: " + line + " (" + e.GetBaseException().Message + ")");
		}
		if (!Application.quitRequested && Application.levelRequested >= 0)
			LoadScene(Application.levelRequested);
	}

	static void Click(string method) {
		MethodInfo target = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
		if (target == null) {
			Reported.lines.Add("no button calls " + method);
			return;
		}
		string buttonName;
		if (BUTTON_OF.TryGetValue(method, out buttonName)) {
			Button button = (Button)script.GetType().GetField(buttonName).GetValue(script);
			if (!button.enabled || !button.interactable)
				return;
		}
		target.Invoke(script, null);
	}

	static void Call(string method) {
		MethodInfo target = script.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
		if (target != null)
			target.Invoke(script, null);
	}

	static FieldInfo[] Fields() {
		return script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
	}

	/// <summary>What a player sees now, and what the stand-ins reported since the last look.</summary>
	public static string Show() {
		StringBuilder text = new StringBuilder();
		foreach (string line in Reported.lines)
			text.AppendLine("  > " + line);
		Reported.lines.Clear();
		text.AppendLine("scene " + Application.loadedLevel);
		List<string> shown = new List<string>(), locked = new List<string>();
		foreach (FieldInfo field in Fields()) {
			object value = field.GetValue(script);
			if (value is GameObject && ((GameObject)value).activeInHierarchy)
				shown.Add(field.Name);
			Text label = value as Text;
			if (label != null && (label.text != "" || !label.enabled))
				text.AppendLine("  " + field.Name + ": " + label.text + (label.enabled ? "" : " (hidden)"));
			Button button = value as Button;
			if (button != null && !button.enabled)
				locked.Add(field.Name + " (disabled)");
			else if (button != null && !button.interactable)
				locked.Add(field.Name);
			Image image = value as Image;
			if (image != null)
				text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0}: fill {1} colour {2}", field.Name, image.fillAmount, image.color));
			if (value is BloomAndFlares)
				text.AppendLine("  bloom " + (((BloomAndFlares)value).enabled ? "on" : "off"));
		}
		text.AppendLine("  shown: " + string.Join(" ", shown));
		text.AppendLine("  not interactable: " + string.Join(" ", locked));
		text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  quality {0}, far clip {1}, fog {2}-{3}, terrain detail {4}, time scale {5}",
			QualitySettings.currentLevel, Camera.main.farClipPlane, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance,
			Terrain.activeTerrain == null ? "-" : Terrain.activeTerrain.detailObjectDensity.ToString(CultureInfo.InvariantCulture), Time.timeScale));
		return text.ToString();
	}
}

public static class Program {

	/// <summary>Plays from the menu; PlayerPrefs are kept in the file given as the first argument.</summary>
	public static void Main(string[] args) {
		string prefs = args.Length > 0 ? args[0] : "player.prefs";
		PlayerPrefs.Load(prefs);
		Engine.LoadScene(0);
		Console.Write(Engine.Show());
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			Engine.Run(line);
			Console.Write(Engine.Show());
		}
		PlayerPrefs.Save(prefs);
	}
}
