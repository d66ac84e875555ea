using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the levels, loads "init" with the save folder at ./save, then runs one typed
/// command a line from standard input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Start(Path.GetFullPath("save"));
		string line;
		while ((line = Console.ReadLine()) != null && Do(line)) {}
	}

	// The menu is up after init's frame and its own first one.
	public static void Start(string save)
	{
		Levels.Setup(save);
		Engine.Load("init");
		Engine.Frame();
		Engine.Frame();
	}

	// False once the program is to end.
	public static bool Do(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string command = w.Length > 0 ? w[0] : "";
		if (command == "click" && GameObject.Find(w[1]) != null)
		{
			// The tap that NGUI turns into OnClick.
			GameObject.Find(w[1]).SendMessage("OnClick");
			Engine.Frame();
		}
		else if (command == "touch")
		{
			int frames = w.Length > 3 ? int.Parse(w[3]) : 1;
			for (int i = 0; i < frames; i++)
			{
				Input.touches = new[] { new Touch { position = new Vector2(Number(w[1]), Number(w[2])), phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary } };
				Engine.Frame();
			}
		}
		else if (command == "key")
		{
			Input.keysDown.Add(w[1].ToLowerInvariant());
			Engine.Frame();
		}
		else if (command == "wait")
		{
			Engine.Run(Number(w[1]));
		}
		else if (command == "load" && Engine.levels.ContainsKey(w[1]))
		{
			Application.LoadLevel(w[1]);
			Engine.Frame();
		}
		else if (command == "show")
		{
			Show();
		}
		else if (command != "quit")
		{
			Console.WriteLine("No such command or object. Commands: click PATH, touch X Y [FRAMES], key NAME, wait SECONDS, load LEVEL, show, quit");
		}
		return command != "quit" && !Engine.quit;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// The active objects with their position, label text and sprite name.
	static void Show()
	{
		foreach (GameObject g in Engine.objects)
		{
			if (g.active)
			{
				UILabel label = g.GetComponent<UILabel>();
				UISprite sprite = g.GetComponent<UISprite>();
				Console.WriteLine(NGUITools.GetHierarchy(g) + " " + g.transform.position
					+ (label != null && label.enabled ? " \"" + label.text + "\"" : "")
					+ (sprite != null && sprite.spriteName != null ? " [" + sprite.spriteName + "]" : ""));
			}
		}
	}
}
