using System;
using System.Diagnostics;
using System.IO;

// Drives the game through the example's runner, as the README does, and returns what it printed.
static class Game
{
	/// <summary>
	/// Starts a timed game and reports the image target as found. Most play tests begin with this.
	/// </summary>
	public const string Play = "press playButtonStyle\nframes 2\nmarker found\nframes 2\n";
	/// <summary>
	/// Scores a basket: after one, the tests see score 2. WeakThrow differs only in ending the
	/// swipe at y 300 instead of 670, and leaves the score unchanged.
	/// </summary>
	public const string GoodThrow = "swipe 240 100 240 670 9\nframes 40\n";
	public const string WeakThrow = "swipe 240 100 240 300 9\nframes 40\n";

	// Signs in with that account and registers a new player of that team (1 to 18): ends on "perfil".
	public static string Register(string id, string name, int team)
	{
		return "account " + id + " " + name + "\npress profileButtonStyle\ntype " + name + "\npress elige equipo\npress Badge Button " + team + "\npress Confirm Button\n";
	}

	/// <summary>
	/// A unique file per run, so saved settings from one test never reach another.
	/// </summary>
	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "encesta-test-" + Guid.NewGuid() + ".prefs");
	}

	/// <summary>
	/// A prefs file made here is deleted afterwards. A file passed in is kept, so a later run
	/// starts with what this one saved.
	/// </summary>
	public static string Run(string script, string prefs = null, string server = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		string prefsFile = prefs ?? NewPrefs();
		start.Environment["ENCESTA_PREFS"] = prefsFile;
		if (server != null)
			start.Environment["ENCESTA_SERVER"] = server;
		using (Process p = Process.Start(start))
		{
			p.StandardInput.Write(script);
			// Closing input ends the script. Output is read to the end before waiting, so a full
			// pipe cannot stall the child.
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			if (prefs == null)
				File.Delete(prefsFile);
			return output;
		}
	}
}
