/*
 * Checks the prefs file that keeps progress and options across runs. Prefs builds a prefs JSON
 * whose Data and Options entries are themselves JSON strings carrying a chosen save version. A
 * session started with version 5 keeps them. Version 4 is expected to reset coins to 0 and options
 * to their defaults, show the epilepsy warning again and write version 5 back.
 */
using System.Collections.Generic;
using System.Text.Json;
using Xunit;

/// <summary>Job 12: progress and options persist across runs in the prefs file; a changed save version resets them.</summary>
public class SavesTests
{
	static string Prefs(int version)
	{
		return JsonSerializer.Serialize(new Dictionary<string, string> {
			{ "Data", "{\"version\":" + version + ",\"coins\":300,\"selectedWorldId\":0,\"selectedWorldOnlineId\":0,\"selectedShipId\":0}" },
			{ "Options", "{\"epilepsyMessageViewed\":true,\"enableMusic\":false}" }
		});
	}

	[Fact]
	public void ProgressAndOptionsPersistAcrossRuns()
	{
		using (var p = Play.AtMenu(PlanetsTests.Saves("\"coins\":600"))) {
			p.Do("click Options", "wait 2", "click Arrows", "click Back", "wait 2",
				"click Planets", "wait 1.5", "click Ships", "wait 1.5", "swipe -300", "wait 1", "click Buy", "wait 1");
			p.Restart();
			p.Do("wait 5");
			// 600 coins minus the 500 paid for ship 1 leaves 100 after the restart.
			Assert.Equal(100, Shared.data.coins);
			Assert.True(Shared.GetShip(1).purchased);
			Assert.False(Shared.options.showGameplayArrows);
		}
	}

	[Fact]
	public void ChangedSaveVersionResetsProgressAndOptions()
	{
		using (var p = new Play(prefsJson: Prefs(5))) {
			p.Do("wait 5");
			Assert.Equal(300, Shared.data.coins);
			Assert.False(Shared.options.enableMusic);
		}
		using (var p = new Play(prefsJson: Prefs(4))) {
			var s = p.Do("wait 5", "screen");
			Assert.Equal(0, Shared.data.coins);
			Assert.True(Shared.options.enableMusic);
			Assert.Contains("EpilepsyWarningWindow", s);
			var saved = JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(p.prefs));
			Assert.Contains("\"version\":5", saved["Data"]);
		}
	}
}
