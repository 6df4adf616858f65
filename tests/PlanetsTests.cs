/*
 * Tests the planets carousel on handmade saves. Saves writes the prefs file, Play.AtMenu starts at
 * the main menu, and typed clicks and swipes move between worlds while the printed screen,
 * Shared.data and the prefs file are checked. One test follows an unlock by stars and a purchase
 * into a game and a restart; the other checks that a locked world and a short balance leave the
 * buttons inert.
 */
using System.Collections.Generic;
using System.Text.Json;
using Xunit;

/// <summary>Job 2: the planets carousel, world locks by stars, world prices and play.</summary>
public class PlanetsTests
{
	/// <summary>A prefs file holding the save Data with the given fields (a new save's selections at 0).</summary>
	internal static string Saves(string fields)
	{
		// An empty fields string adds no comma, so the object stays valid JSON.
		var data = "{\"version\":5,\"selectedWorldId\":0,\"selectedWorldOnlineId\":0,\"selectedShipId\":0" + (fields == "" ? "" : "," + fields) + "}";
		// The Data object is nested as an escaped string value under the "Data" key.
		return JsonSerializer.Serialize(new Dictionary<string, string> { ["Data"] = data });
	}

	[Fact]
	public void ThreeStarsOpenTheNextWorldAPricedWorldIsBoughtAndPlayed()
	{
		using (var p = Play.AtMenu(Saves("\"coins\":1200,\"worlds\":[{\"id\":0,\"bestStars\":3,\"bestScore\":250}]"))) {
			var s = p.Do("click Planets", "wait 1", "screen");
			Assert.Contains("\"MERCURY\" \"H I G H  S C O R E\" \"250\" [x Star1 (off)] [x Star2 (off)] [x Star3 (off)] [Play]", s);
			// the first unlock is saved and queues the share event
			Assert.Contains("ShareWindow", s);
			Assert.True(Shared.GetWorld(1).opened);
			Assert.Contains("opened\\u0022:true", System.IO.File.ReadAllText(p.prefs));
			s = p.Do("click Close", "wait 1", "swipe -300", "wait 1", "screen");
			Assert.Contains("\"VENUS\" \"H I G H  S C O R E\" \"0\"", s);
			Assert.Contains("[Play]", s);

			s = p.Do("swipe -300", "wait 1", "screen");
			Assert.Contains("\"MARS\"", s);
			Assert.Contains("[Play (off)] [Buy] \"1000\"", s);
			s = p.Do("click Buy", "wait 1", "screen");
			// 1200 coins less Mars's 1000 price leaves 200.
			Assert.Equal(200, Shared.data.coins);
			Assert.True(Shared.GetWorld(2).purchased);
			Assert.Contains("[Play] \"P L A Y\"", s);

			p.Do("click Play", "wait 3");
			Assert.Equal(2, Game.I.currentWorldId);
			Assert.False(Game.I.onlineMode);
			Assert.Equal(1, Shared.data.totalGamesPlayed);

			// a later run finds the world open without a new share event
			p.Restart();
			s = p.Do("wait 5", "click Planets", "wait 1", "screen");
			// World 1 was saved as opened in the first run, so finding it open again raises no
			// share event.
			Assert.DoesNotContain("ShareWindow", s);
			Assert.Null(ShareWindow.shareEvent);
		}
	}

	[Fact]
	public void LockedWorldStaysShutAndTooFewCoinsBuyNothing()
	{
		// 999 is one coin short of Mars's 1000 price, and two stars on Mercury keep Venus shut.
		using (var p = Play.AtMenu(Saves("\"coins\":999,\"worlds\":[{\"id\":0,\"bestStars\":2}]"))) {
			var s = p.Do("click Planets", "wait 1.5", "swipe -300", "wait 1", "screen");
			Assert.Contains("\"VENUS\" \"GET 3 STARS ON MERCURY\" [Ships]", s);
			Assert.DoesNotContain("ShareWindow", s);
			Assert.False(Shared.GetWorld(1).opened);
			Assert.Null(ShareWindow.shareEvent);

			s = p.Do("swipe -300", "wait 1", "screen");
			Assert.Contains("[Play (off)] [Buy (off)] \"1000\"", s);
			s = p.Do("click Buy", "click Play", "wait 1");
			Assert.Contains("Buy does not take a click", s);
			Assert.Contains("Play does not take a click", s);
			Assert.Equal(999, Shared.data.coins);
			Assert.False(Shared.GetWorld(2).purchased);
		}
	}
}
