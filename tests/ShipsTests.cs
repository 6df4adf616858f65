/*
 * Walks the ships carousel from the planets menu, using a swipe of -300 to step to the next card
 * and 300 to step back. One test checks buying with coins, the share window after a purchase, the
 * selection moving to one card, and the selected id reaching the next game. The other checks the
 * star lock, the achievement lock and the price gate on a disabled Buy.
 */
using Xunit;

/// <summary>Job 7: the ships carousel: locks, buying with coins, selecting and flying the selected ship.</summary>
public class ShipsTests
{
	[Fact]
	public void BoughtAndSelectedShipFliesTheNextGame()
	{
		using (var p = Play.AtMenu(PlanetsTests.Saves("\"coins\":600"))) {
			var s = p.Do("click Planets", "wait 1.5", "click Ships", "wait 1", "screen");
			Assert.Contains("\"SHIP 0\" \"SELECTED\"", s);
			s = p.Do("swipe -300", "wait 1", "screen");
			Assert.Contains("\"SHIP 1\" [Buy] \"BUY\" \"500\"", s);
			s = p.Do("click Buy", "wait 1", "screen");
			// 600 coins minus the 500 price shown on the card leaves 100.
			Assert.Equal(100, Shared.data.coins);
			Assert.True(Shared.GetShip(1).purchased);
			Assert.Contains("ShareWindow", s);
			s = p.Do("click Close", "wait 1", "click Select", "wait 1", "screen");
			Assert.Contains("\"SHIP 1\" \"SELECTED\"", s);
			Assert.Equal(1, Shared.data.selectedShipId);
			// only one card shows as selected
			s = p.Do("swipe 300", "wait 1", "screen");
			Assert.Contains("\"SHIP 0\" [Select]", s);

			p.Do("click Back", "wait 1.5", "click Play", "wait 3");
			Assert.Equal(1, Game.I.currentShipId);
			Assert.Equal("Ship 1", PlayerShip.I.shipNameForAnalytics);
		}
	}

	[Fact]
	public void ShipsLockByStarsOrAchievementAndNeedTheirPrice()
	{
		using (var p = Play.AtMenu(PlanetsTests.Saves("\"coins\":1000,\"worlds\":[{\"id\":0,\"bestStars\":2}]"))) {
			var s = p.Do("click Planets", "wait 1.5", "click Ships", "wait 1.5", "swipe -300", "swipe -300", "wait 1", "screen");
			Assert.Contains("\"GET 3 STARS ON MERCURY\"", s);
			// With bestStars 2 on world 0, ship 2's card shows only its lock text, with neither
			// its name nor a Select button.
			Assert.DoesNotContain("SHIP 2", s);
			Assert.DoesNotContain("Select", s);
			s = p.Do("swipe -300", "wait 1", "screen");
			Assert.Contains("\"REACH COINS 20\" [Buy (off)] \"NOT ENOUGH COINS\" \"1500\"", s);
			s = p.Do("click Buy", "wait 1");
			// Buy is disabled because 1000 coins fall short of the 1500 price, so the click is
			// refused and neither coins nor purchased change.
			Assert.Contains("Buy does not take a click", s);
			Assert.Equal(1000, Shared.data.coins);
			Assert.False(Shared.GetShip(3).purchased);
		}
		// 3 stars on the first world and the first achievement lift the locks
		using (var p = Play.AtMenu(PlanetsTests.Saves("\"worlds\":[{\"id\":0,\"bestStars\":3}],\"reachedAchievements\":[{\"id\":0}]"))) {
			var s = p.Do("click Planets", "wait 1.5", "click Close", "click Ships", "wait 1.5", "swipe -300", "swipe -300", "wait 1", "screen");
			Assert.Contains("\"SHIP 2\"", s);
			Assert.DoesNotContain("GET 3 STARS", s);
			s = p.Do("swipe -300", "wait 1", "screen");
			Assert.Contains("\"SHIP 3\"", s);
			Assert.DoesNotContain("REACH", s);
		}
	}
}
