/*
 * Plays games from the planets menu and back with Trip, starting from saved counters set just
 * below each threshold. It checks when the megadeal, like and share windows appear, what their
 * buttons pay or store in Shared.data, and that the choices ending an offer keep it away
 * afterwards. In these tests a purchase goes unpaid unless
 * StandardPurchasingModule.payNextPurchase is set first.
 */
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Job 11: the megadeal after 5 games, the like window after 10 games and the share window.</summary>
public class OffersTests
{
	// A game from the planets menu and back to it through the pause window.
	static string Trip(Play p)
	{
		// After leaving through the pause menu it waits 5 s, so any offer window is up before the
		// screen is read.
		return p.Do("click Play", "wait 3", "click PauseButton", "wait 1", "click PauseMenuButton", "wait 5", "screen");
	}

	[Fact]
	public void MegadealAfterFiveGamesAnswersUnpaidAndOnceBoughtNeverShows()
	{
		// The counter starts at 3, so the first trip makes it 4 with no deal. The second trip
		// makes it 5, which shows the deal and resets the counter to 0.
		using (var p = Play.AtMenu(PlanetsTests.Saves("\"totalGamesPlayedForMegadeal\":3"))) {
			p.Do("click Planets", "wait 1.5");
			Assert.DoesNotContain("MegaDeal", Trip(p));
			var s = Trip(p);
			Assert.Contains("MegaDeal: \"MEGA DEAL\" \"50.000 coins\" \"4.99 USD\" \"9.99 USD\"", s);
			Assert.Equal(0, Shared.data.totalGamesPlayedForMegadeal);
			// Without payNextPurchase the purchase is not paid: the window closes, and no coins or
			// purchase flag are recorded.
			s = p.Do("click DealBuy", "wait 2", "screen");
			Assert.DoesNotContain("MegaDeal", s);
			Assert.False(Shared.data.megadealPurchased);
			Assert.Equal(0, Shared.data.coins);

			StandardPurchasingModule.payNextPurchase = true;
			p.Do("key Space", "wait 2", "click DealBuy", "wait 2");
			// A paid purchase sets the flag and adds 50000 coins; with the flag set, even a
			// counter of 4 plus one trip shows no deal.
			Assert.True(Shared.data.megadealPurchased);
			Assert.Equal(50000, Shared.data.coins);
			Shared.data.totalGamesPlayedForMegadeal = 4;
			Assert.DoesNotContain("MegaDeal", Trip(p));
		}
	}

	[Fact]
	public void LikeWindowAfterTenGamesCloseSkipsThisRunOkNeverAsksAgain()
	{
		// megadealPurchased keeps the megadeal away, so the like window is what shows after the
		// trip.
		using (var p = Play.AtMenu(PlanetsTests.Saves("\"totalGamesPlayedForLikeWindow\":9,\"megadealPurchased\":true"))) {
			p.Do("click Planets", "wait 1.5");
			Assert.Contains("LikeWindow", Trip(p));
			Assert.Equal(0, Shared.data.totalGamesPlayedForLikeWindow);
			// Close ends the window for this run only, so setting the counter back to 9 and making
			// another trip does not bring it back.
			Assert.DoesNotContain("LikeWindow", p.Do("click Close", "wait 2", "screen"));
			Shared.data.totalGamesPlayedForLikeWindow = 9;
			Assert.DoesNotContain("LikeWindow", Trip(p));

			// a new run asks again; OK opens the store page, and then never again
			p.Restart();
			p.Do("wait 5", "click Planets", "wait 1.5");
			Shared.data.totalGamesPlayedForLikeWindow = 9;
			Assert.Contains("LikeWindow", Trip(p));
			var s = p.Do("click OK", "wait 2", "screen");
			Assert.Contains("OpenURL market://details?id=com.example.shooter", s);
			Assert.DoesNotContain("LikeWindow", s);
			// likeClicked is the stored flag that keeps the window away even at the threshold.
			Assert.True(Shared.data.likeClicked);
			Shared.data.totalGamesPlayedForLikeWindow = 9;
			Assert.DoesNotContain("LikeWindow", Trip(p));
		}
	}

	[Fact]
	public void ShareOkPaysAndSendsCloseDropsNeverStopsIt()
	{
		// The save holds world 0 at three stars, and the share window for the next map shows as
		// soon as the planets menu opens.
		using (var p = Play.AtMenu(PlanetsTests.Saves("\"coins\":5000,\"worlds\":[{\"id\":0,\"bestStars\":3}]"))) {
			var s = p.Do("click Planets", "wait 1", "screen");
			Assert.Contains("ShareWindow: \"Share it: +1000 coins\" [OK] [Close] [Never]", s);
			s = p.Do("click OK", "wait 2", "screen");
			// OK pays 1000 coins, taking 5000 to 6000.
			Assert.Equal(6000, Shared.data.coins);
			Assert.Contains("Facebook: new map 2 VENUS", s);
			Assert.DoesNotContain("ShareWindow", s);

			// a new ship: close gives nothing and sends nothing
			s = p.Do("click Ships", "wait 1.5", "swipe -300", "wait 1", "click Buy", "wait 1", "screen");
			Assert.Contains("ShareWindow", s);
			s = p.Do("click Close", "wait 2");
			// The ship bought costs 500, so closing leaves 5500, with no reward and no shareEvent.
			Assert.Equal(5500, Shared.data.coins);
			Assert.Null(ShareWindow.shareEvent);
			// never: no reward and no window for the next new ship
			p.Do("swipe -300", "wait 1", "click Buy", "wait 1", "click Never", "wait 2");
			Assert.True(Shared.data.dontShowShare);
			s = p.Do("swipe -300", "swipe -300", "wait 1", "click Buy", "wait 1", "screen");
			Assert.True(Shared.GetShip(4).purchased);
			Assert.DoesNotContain("ShareWindow", s);
			// The two buys after Never, the second of them ship 4, take the coins from 5500 to
			// 2500, and no share window shows.
			Assert.Equal(2500, Shared.data.coins);
		}
	}
}
