// The start: plays the engine host's part for the game's first scene. It composes the scene's objects in code
// (Scenes.cs), then runs the frame loop, one input event a line from standard input, printing log lines,
// scene loads and each GUI text newly drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	static List<string> shown = new List<string>();

	static void Frames(int n)
	{
		for (int i = 0; i < n && !EngineHost.IsQuitting; i++)
		{
			EngineHost.Step();
			foreach (string text in EngineHost.Drawn.Where(t => !shown.Contains(t))) Console.WriteLine("[gui] " + text);
			shown = EngineHost.Drawn.ToList();
		}
	}

	static void Main()
	{
		EngineHost.Reset();
		Scenes.Install();
		Application.LoadLevel("menu");
		Frames(1);
		string line;
		while (!EngineHost.IsQuitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "wait" && words.Length == 2) Frames(int.Parse(words[1], CultureInfo.InvariantCulture));
			else if (words[0] == "click" && words.Length == 3)
			{
				EngineHost.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				Frames(1);
			}
			else { EngineHost.Key(line.Trim()); Frames(1); }
		}
	}
}
