/*
 * Presses the debug panel's buttons in the menu and the game scene through Play scripts. Each step
 * checks both the shared data the button changes and the text of the screen dump.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 14: the debug panel in the menu and the UITests buttons (menu and game scene).</summary>
public class DebugPanelTests
{
	[Fact]
	public void CheatCoinsDataResetFrameRateAndShipMode()
	{
		using (var p = Play.AtMenu()) {
			var s = p.Do("click Debug", "click Cheat", "wait 3", "screen");
			Assert.Equal(999999, Shared.data.coins);
			// The 999999 cheat coins are shown on screen as "1000k", so the text is checked as
			// well as the stored number.
			Assert.Contains("\"1000k\"", s);

			s = p.Do("click Back", "wait 2", "click Debug", "click Reset", "wait 3", "screen");
			Assert.Equal(0, Shared.data.coins);
			// After a reset the epilepsy warning is expected again over the main menu, and the
			// next step dismisses it with OK.
			Assert.Contains("EpilepsyWarningWindow", s);
			Assert.Contains("MainMenu", s);

			s = p.Do("click OK", "wait 1", "click Debug", "click FPS30", "screen");
			Assert.Equal(30, Application.targetFrameRate);
			// Choosing a frame rate is expected to close the panel by itself.
			Assert.DoesNotContain("DebugPanel", s);

			s = p.Do("click Debug", "click ShipMode1", "wait 3", "screen");
			// ShipMode1 sets the static DebugPanel.shipMode and moves on to the planets menu.
			Assert.Equal(1, DebugPanel.shipMode);
			Assert.Contains("PlanetsMenu", s);
		}
	}

	[Fact]
	public void TestButtonsShowPopupLoadingLikeMegadealAndAds()
	{
		using (var p = Play.AtMenu()) {
			var caption = UI.data.achivements[0].caption;
			var s = p.Do("click Debug", "click TestAchPopup", "wait 1", "screen");
			Assert.Contains("AchPopup: \"Achievement!\" \"" + caption + "\"", s);

			// The output has to show an ad being loaded and then closed, and the megadeal window
			// is up once the wait is over.
			s = p.Do("click TestAds", "click Megadeal", "wait 3");
			Assert.Contains("loaded", s);
			Assert.Contains("closed", s);
			Assert.Contains("MegaDeal", p.Screen());

			Shared.data.totalGamesPlayedForLikeWindow = 10;
			s = p.Do("click TestLike", "wait 1", "screen");
			Assert.Contains("LikeWindow", s);

			s = p.Do("click TestLoading", "wait 3", "screen");
			// TestLoading is expected to end on the planets menu with the debug panel gone.
			Assert.Contains("PlanetsMenu", s);
			Assert.DoesNotContain("DebugPanel", s);
		}
	}

	[Fact]
	public void GameSceneTestShowsGameOverWindow()
	{
		using (var p = new Play(scene: "Game")) {
			var s = p.Do("wait 1", "click TestGameOver", "wait 5", "screen");
			// TestGameOver shows fixed sample numbers for score, best and coins, so any change to
			// those values breaks this expected text.
			Assert.Contains("GameOverWindow: \"S C O R E\" \"2399\" \"B E S T\" \"2602\" [x Star1] [x Star2] [x Star3] \"C O I N S\" \"32\"", s);
		}
	}
}
