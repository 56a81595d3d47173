// Runs examples/Play as a player starts it: a fresh process with its own data folders and a command
// script on standard input; returns what it printed.
using System;
using System.Diagnostics;
using System.IO;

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
}
