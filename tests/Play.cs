using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new start of the program as the example makes it, with a save folder of its own.
/// </summary>
static class Play
{
	// write puts files in the save folder before the start; byName has the engine give the prefabs
	// under Resources in name order, as it may: it sets no order.
	public static string Start(Action<string> write = null, bool byName = false)
	{
		string save = Folder();
		write?.Invoke(save);
		// A new process starts with no Global made yet.
		typeof(Global).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		if (!byName)
		{
			Program.Start(save);
			return save;
		}
		Levels.Setup(save);
		ByName();
		Engine.Load("init");
		Engine.Frame();
		Engine.Frame();
		return save;
	}

	public static void ByName() { Resources.assets.Sort((a, b) => string.CompareOrdinal(a.name, b.name)); }

	// Typed commands, as a user gives them to the start.
	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Do(command);
		}
	}

	public static string[] Cfg(string save) { return File.ReadAllLines(Path.Combine(save, "marbles.cfg")); }

	// marbles.cfg's seven lines: five card counts, the sound flag, the coins.
	public static void Cfg(string save, params int[] lines) { File.WriteAllLines(Path.Combine(save, "marbles.cfg"), lines.Select(n => n.ToString())); }

	// own.db with the first marbles owned.
	public static void Owned(string save, int count) { File.WriteAllLines(Path.Combine(save, "own.db"), Enumerable.Range(0, 101).Select(i => i < count ? "1" : "0")); }

	public static string Folder() { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "marbles-" + Guid.NewGuid().ToString("N"))).FullName; }

	// What the action printed.
	public static string Output(Action action)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// Runs the action with that folder as the working one, where screenshots go.
	public static void InFolder(string folder, Action action)
	{
		string before = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try
		{
			action();
		}
		finally
		{
			Directory.SetCurrentDirectory(before);
		}
	}

	public static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
}
