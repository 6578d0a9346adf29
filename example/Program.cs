// The console start: does the Unity player's part for the game in src/ on the stand-in engine in stubs/.
// It builds the scenes, runs frames, shows the texts of the active windows and takes a player's actions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Each accepted line runs this many frames. "wait N" replaces the count for that line only.
	/// </summary>
	const int framesAfterAction = 60;
	static bool quit;
	static string screen = string.Empty;

	public static void Main()
	{
		Scenes.Register();
		// Once the game quits, the input loop and any running Run both stop at their next check.
		Application.quitting += () => quit = true;
		SceneManager.LoadScene(0);
		// This runs before the first read, so the opening menu is printed without any input.
		Run(framesAfterAction);
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			int frames = framesAfterAction;
			try
			{
				if (words[0] == "key") Input.Press(Enum.Parse<KeyCode>(words[1], true));
				else if (words[0] == "wait") frames = int.Parse(words[1]);
				else if (words[0] == "click") Input.Click(Camera.main.WorldToScreenPoint(Point(words)));
				else if (!Press(words)) Console.WriteLine("(nothing on screen answers " + words[0] + ")");
			}
			// A missing, malformed or unknown argument (the player logs the scripts' own exceptions): the line is not taken.
			catch (Exception e)
			{
				Console.WriteLine("(cannot take \"" + line + "\": " + e.Message + ")");
				// A rejected line runs no frames, so the game is left exactly as it was before the
				// line.
				continue;
			}
			Run(frames);
		}
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames && !quit; i++)
		{
			Player.Frame();
			string now = Show();
			// The screen is printed only when its text differs from the last one printed. The
			// assignment inside the call records the new text.
			if (now != screen) Console.WriteLine("----\n" + (screen = now));
		}
	}

	static Vector3 Point(string[] words) => new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));

	// A button press: the named method of the first active script that has it, with the argument given.
	public static bool Press(params string[] words)
	{
		foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled))
		{
			// A bare word matches only a parameterless method, and any argument matches only a
			// one-parameter method: "Historia true" finds Historia(bool) and "ZakonczOkno" finds
			// ZakonczOkno(). Disabled scripts are skipped.
			MethodInfo method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == Math.Min(words.Length - 1, 1));
			if (method == null) continue;
			Player.Invoke(script, method, words.Length > 1 ? Argument(method.GetParameters()[0].ParameterType, words) : null);
			return true;
		}
		return false;
	}

	static object Argument(Type type, string[] words)
	{
		if (type == typeof(int)) return int.Parse(words[1]);
		if (type == typeof(float)) return float.Parse(words[1]);
		if (type == typeof(bool)) return bool.Parse(words[1]);
		if (type == typeof(Vector3)) return Point(words);
		// If no Text has that name, First throws, and the input loop reports the line as not
		// taken.
		if (type == typeof(Text)) return UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == words[1]);
		// A person, as a button that hands one over: the member of the colony's team with that name.
		if (type == typeof(Dane)) return GameObject.FindGameObjectWithTag("GameController").GetComponent<Panel>().druzyna.Select(m => m.GetComponent<Dane>()).First(d => d.imie == words[1]);
		// Any other parameter type gets the rest of the line joined: "Wiadomosc a b" passes "a b".
		return string.Join(" ", words.Skip(1));
	}

	// What the active windows show: each window with its buttons, then its texts.
	public static string Show()
	{
		var lines = new List<string>();
		// A missing root fails the root check, so a scene without a Menu or a Canvas is still
		// shown.
		foreach (GameObject root in new[] { GameObject.Find("Canvas"), GameObject.Find("Menu") })
			for (int i = 0; root && i < root.transform.childCount; i++)
			{
				Transform window = root.transform.GetChild(i);
				if (!window.gameObject.activeSelf) continue;
				var buttons = new List<string>();
				for (int j = 0; j < window.childCount; j++)
					if (window.GetChild(j).gameObject.activeSelf && !window.GetChild(j).GetComponent<Text>()) buttons.Add(window.GetChild(j).name);
				lines.Add("[" + window.name + "] " + string.Join(" ", buttons));
				foreach (Text text in window.GetComponentsInChildren<Text>())
					if (text.text.Length > 0) lines.Add("    " + text.text.Replace("\n", "\n    "));
			}
		// The characters shown on the interface, left to right.
		string[] people = UnityEngine.Object.FindObjectsOfType<Dane>().Where(d => !d.transform.parent).OrderBy(d => d.transform.position.x).Select(d => d.imie).ToArray();
		// Only root-level characters count, so a person parented under Obroncy drops out of this
		// list.
		if (people.Length > 0) lines.Add("(" + string.Join(", ", people) + ")");
		return string.Join("\n", lines);
	}
}
