// Runs examples/Play as a player starts it: a fresh process with its own data folders and a command
// script on standard input; returns what it printed.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Play
{
	public static string Run(string scene, string script, string prefs = null, string lang = null)
	{
		string dir = Directory.CreateTempSubdirectory("play").FullName;
		if (prefs != null) File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
		if (lang != null) File.WriteAllText(Path.Combine(dir, "lang.txt"), lang);
		var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Play.dll") + "\" " + scene)
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
		};
		start.Environment["PERSISTENT_DATA_PATH"] = dir;
		start.Environment["DATA_PATH"] = dir;
		using Process p = Process.Start(start);
		p.StandardInput.Write(script);
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		Directory.Delete(dir, true);
		return output;
	}

	// The title screen, chapter 1's level select, then course n as a player picks it, the script
	// starting `after` frames past the click (a test's timings count from these frames).
	public static string Course(int n, string script, int after = 13, string prefs = null) =>
		Run("startGame", "frames 2\nscene ChooseLevel1\nframes 29\nui Button (" + n + ")\nframes " + after + "\n" + script, prefs);

	// Every `show NAME` block in the output, in order.
	public static string[] Shows(string o, string name) =>
		Regex.Matches(o, "^" + Regex.Escape(name) + ": .*\n(  .*\n)*", RegexOptions.Multiline).Select(m => m.Value).ToArray();

	public static float[] Position(string show) =>
		Regex.Match(show, @"position \(([^)]*)\)").Groups[1].Value.Split(", ").Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();

	// Frames of the engine in this process.
	public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }
}
