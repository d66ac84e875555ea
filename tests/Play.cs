using System;
using System.IO;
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
	// write puts files in the save folder before the start.
	public static string Start(Action<string> write = null)
	{
		string save = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "marbles-" + Guid.NewGuid().ToString("N"))).FullName;
		write?.Invoke(save);
		// A new process starts with no Global made yet.
		typeof(Global).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Program.Start(save);
		return save;
	}

	// Typed commands, as a user gives them to the start.
	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Do(command);
		}
	}

	public static string[] Cfg(string save) { return File.ReadAllLines(Path.Combine(save, "marbles.cfg")); }

	public static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
}
