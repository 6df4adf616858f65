using System;
using System.IO;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game in this process, driven by typed commands as the start takes them, with what it
/// printed kept for reading. Each run has its own save file, removed at the end.
/// </summary>
public sealed class Play : IDisposable
{
	static readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	readonly string dir = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
	public readonly string prefs;
	public readonly string table;
	/// <summary>Set by a test whose scene's own code is known to throw.</summary>
	public bool exceptionsAllowed;

	/// <summary>Starts the game at the scene, with saves given as the prefs file's JSON if any.</summary>
	public Play(string scene = "Loading", string prefsJson = null, string tableJson = null)
	{
		Directory.CreateDirectory(dir);
		prefs = Path.Combine(dir, "prefs.json");
		if (prefsJson != null) File.WriteAllText(prefs, prefsJson);
		if (tableJson != null) {
			table = dir;
			File.WriteAllText(Path.Combine(dir, "Game.json"), tableJson);
		}
		Console.SetOut(output);
		Restart(scene);
	}

	/// <summary>Starts the program again on the same saves, as a new run.</summary>
	public void Restart(string scene = "Loading")
	{
		// a new run: the game's statics and the host's settings as the app starts
		Loading.firstPass = true;
		UI.singleWindow = null;
		LikeWindow.skippedInThisSession = false;
		ShareWindow.shareEvent = null;
		DebugPanel.shipMode = 0;
		Game.useOnlineMode = -1;
		Shared.data = new Shared.Data();
		Shared.options = new Shared.Options();
		typeof(UIHSShopItem).GetField("lastViewDate", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, "");
		UnityEngine.EngineHost.InternetReachable = true;
		Host.Boot(prefs, table, scene);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Do(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (var c in commands) Host.Run(c);
		return output.ToString().Substring(from);
	}

	/// <summary>What the screen shows now.</summary>
	public string Screen()
	{
		return Do("screen");
	}

	/// <summary>Everything printed so far.</summary>
	public string Log { get { return output.ToString(); } }

	/// <summary>The launch (epilepsy warning accepted), up to the main menu.</summary>
	public static Play AtMenu(string prefsJson = null)
	{
		var p = new Play(prefsJson: prefsJson);
		p.Do("wait 5", "click OK", "wait 1");
		return p;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(dir, true);
		// a script's exception is logged and play goes on: it fails the test all the same
		if (!exceptionsAllowed) Assert.DoesNotContain("Exception:", output.ToString());
	}
}
