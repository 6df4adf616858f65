/*
 * Checks achievements from both ends. Each test builds saves with PlanetsTests.Saves, starts at
 * the main menu with Play.AtMenu, drives the game by typed commands and reads the printed screen.
 * The first plays a whole game, so payment happens at game over. The second calls
 * GameAchievements.I.Show directly to see that a repeat call pays nothing and that pop-ups wait
 * their turn.
 */
using System.Linq;
using Xunit;

/// <summary>Job 9: the achievements menu, and reached achievements paid once at game over with a pop-up.</summary>
public class AchievementsTests
{
	[Fact]
	public void MenuListsProgressAndGameOverPaysReachedOnesWithPopup()
	{
		using (var p = Play.AtMenu(PlanetsTests.Saves("\"totalCoinsCollected\":25"))) {
			var s = p.Do("click Achievements", "wait 2", "screen");
			Assert.Contains("\"COINS 20\" \"Reach 20 Coins\" \"25/20\" \"100\"", s);
			Assert.Contains("\"SCORE 300\" \"Reach 300 Score\" \"0/300\" \"300\"", s);

			p.Do("click Back", "wait 1.5", "click Planets", "wait 1.5", "click Play");
			s = "";
			// Collects one screen per second of play, at most 200, until the game over window
			// shows; twelve more seconds then catch the pop-up that follows it.
			for (int i = 0; i < 200 && !s.Contains("GameOverWindow"); i++) s += p.Do("wait 1", "screen");
			for (int i = 0; i < 12; i++) s += p.Do("wait 1", "screen");
			// the coins one was reached before the game: paid at game over, with its pop-up
			Assert.Contains("AchPopup: \"COINS 20\" \"+100\"", s);
			Assert.True(Shared.IsAchReached(0));
			Assert.Contains("reachedAchievements\\u0022:[{\\u0022id\\u0022:0}", System.IO.File.ReadAllText(p.prefs));
			Assert.True(Shared.data.coins >= 100);
		}
	}

	[Fact]
	public void EachAchievementPaysOnceAndPopupsQueue()
	{
		using (var p = Play.AtMenu(PlanetsTests.Saves("\"coins\":5,\"totalScoreReached\":300,\"maxScorePerLevel\":150,\"maxStarsCollected\":1"))) {
			GameAchievements.I.Show();
			GameAchievements.I.Show();
			// The 5 starting coins plus 300 for SCORE 300 and 400 for SCOREPERLEVEL 150: the
			// second Show adds nothing.
			Assert.Equal(5 + 300 + 400, Shared.data.coins);
			Assert.Equal(new[] { 2, 3 }, Shared.data.reachedAchievements.Select(a => a.id));
			var s = p.Do("wait 1", "screen");
			Assert.Contains("\"SCORE 300\" \"+300\"", s);
			Assert.DoesNotContain("SCOREPERLEVEL", s);
			s = p.Do("wait 3", "screen");
			Assert.Contains("\"SCOREPERLEVEL 150\" \"+400\"", s);
			s = p.Do("wait 4", "screen");
			Assert.DoesNotContain("AchPopup", s);
			// the menu shows them reached
			s = p.Do("click Achievements", "wait 2", "screen");
			Assert.Contains("\"300/300\" \"300\"", s);
		}
	}
}
