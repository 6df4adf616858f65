/*
 * Drives the menu through each screen with clicks and Escape, then checks the collected output for
 * each screen's analytics line and for the level-start and ship events. The main menu's line is
 * checked in the full log.
 */
using Xunit;

/// <summary>Job 17: each menu screen, the level start and the ship in the level are logged.</summary>
public class AnalyticsTests
{
	[Fact]
	public void MenuScreensLevelStartAndShipAreLogged()
	{
		using (var p = Play.AtMenu()) {
			var s = p.Do("click Online", "wait 2", "click Ships", "wait 2", "key Escape", "wait 2", "key Escape", "wait 2",
				"click Achievements", "wait 2", "key Escape", "wait 2", "click Shop", "wait 3", "key Escape", "wait 2",
				"click Options", "wait 2", "key Escape", "wait 2", "click Planets", "wait 2", "click Play", "wait 2");
			// The trailing newline in the check stops a screen name from also matching a longer
			// name that begins with it.
			foreach (var screen in new[] { "Online Menu", "Ships Menu", "Achivements Menu", "Shop Menu", "Options Menu", "Offline Menu", "World 1" })
				Assert.Contains("Analytics: screen " + screen + "\n", s);
			Assert.Contains("Analytics: event Begin level / World 1 / World 1 / 0", s);
			Assert.Contains("Analytics: event Ship in level / Ship 0 / Ship 0 / 0", s);
			Assert.Contains("Analytics: screen Main Menu", p.Log);
		}
	}
}
