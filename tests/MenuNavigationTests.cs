/*
 * Drives the menus with clicks and Escape and reads the screen dump after waits long enough for
 * transitions to finish. It checks that each back step goes one menu back in the history, that
 * Escape during a fade is dropped, and that a game in between does not change the way back to the
 * root.
 */
using Xunit;

/// <summary>Jobs 1, 2, 7 (menu history): Escape and back buttons return through the menus to the root, where Escape asks to quit.</summary>
public class MenuNavigationTests
{
	[Fact]
	public void BackReturnsThroughHistoryToRootWhereEscapeAsksToQuit()
	{
		using (var p = Play.AtMenu()) {
			var s = p.Do("click Planets", "wait 2", "click Ships", "wait 2", "key Escape", "wait 2", "screen");
			Assert.Contains("PlanetsMenu", s);
			Assert.DoesNotContain("ShipsMenu", s);
			Assert.DoesNotContain("QuitWindow", s);
			// The Back button takes one history step, from the planets menu to the main menu.
			s = p.Do("click Back", "wait 2", "screen");
			Assert.Contains("MainMenu", s);
			Assert.DoesNotContain("PlanetsMenu", s);
			Assert.Contains("QuitWindow", p.Do("key Escape", "wait 1", "screen"));
		}
	}

	[Fact]
	public void EscapeDuringATransitionIsIgnored()
	{
		using (var p = Play.AtMenu()) {
			// the planets menu has come in and still fades in
			p.Do("click Planets");
			OfflineGameTests.Until(p, () => PlanetsMenu.I.gameObject.activeSelf, 2);
			Assert.DoesNotContain("MainMenu", p.Do("wait 0.1", "key Escape", "wait 2", "screen"));

			// The second Escape arrives during the transition started by the first, so it is
			// ignored and only one step back is taken.
			var s = p.Do("click Ships", "wait 2", "key Escape", "key Escape", "wait 2", "screen");
			Assert.Contains("PlanetsMenu", s);
			Assert.DoesNotContain("MainMenu", s);
		}
	}

	[Fact]
	public void AfterAGameThePlanetsMenuBacksToTheMainMenu()
	{
		using (var p = Play.AtMenu()) {
			// Escape in the game opens the pause window, and its menu button ends the game and
			// returns to the planets menu.
			p.Do("click Planets", "wait 2", "click Play", "wait 3", "key Escape", "wait 1", "click PauseMenuButton", "wait 5");
			Assert.Contains("PlanetsMenu", p.Screen());
			// Although a game came in between, Escape from the planets menu goes to the main menu
			// and not back into the game.
			var s = p.Do("key Escape", "wait 2", "screen");
			Assert.Contains("MainMenu", s);
			Assert.DoesNotContain("QuitWindow", s);
			Assert.Contains("QuitWindow", p.Do("key Escape", "wait 1", "screen"));
		}
	}
}
