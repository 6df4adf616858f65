/*
 * Plays offline games in scripted sessions and checks pausing. Escape and the pause button set
 * Time.timeScale to 0 and stop wayPass, continue restores 1, and the menu button returns to the
 * Menu screen, from which a fresh game runs again. Toggle changes in the pause window are checked
 * both in Shared.options and in the prefs file on disk. Escape is expected to be ignored before
 * scoring starts and after the last life is lost.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 5: pausing a game, the pause window's toggles, continue and back to the menu.</summary>
public class PauseTests
{
	[Fact]
	public void EscapeOrThePauseButtonStopsTimeContinueResumesAndMenuLeavesForANewGame()
	{
		using (var p = Play.AtMenu()) {
			p.Do("click Planets", "wait 1.5", "click Play");
			// Pausing is tried only once incrementScore is set, within 16 seconds; the last test
			// shows that an earlier Escape does nothing.
			OfflineGameTests.Until(p, () => Game.I != null && Game.I.incrementScore, 16);
			var s = p.Do("key Escape", "wait 1", "screen");
			Assert.Equal(0, Time.timeScale);
			Assert.Contains("PauseWindow: \"P A U S E\"", s);
			float way = Game.I.wayPass;
			p.Do("wait 1");
			// An unchanged wayPass after a second of waiting shows that the game loop stops while
			// timeScale is 0.
			Assert.Equal(way, Game.I.wayPass);

			// the toggles are saved at once
			p.Do("click MusicToggle");
			Assert.False(Shared.options.enableMusic);
			Assert.Contains("\\u0022enableMusic\\u0022:false", File.ReadAllText(p.prefs));

			p.Do("click ContinueButton", "wait 1");
			Assert.Equal(1, Time.timeScale);
			Assert.DoesNotContain("PauseWindow", p.Screen());
			Assert.True(Game.I.wayPass > way);

			p.Do("click PauseButton", "wait 1");
			Assert.Equal(0, Time.timeScale);
			s = p.Do("click PauseMenuButton", "wait 2", "screen");
			Assert.Contains("--- screen: Menu", s);
			Assert.Contains("PlanetsMenu", s);

			// the next game runs
			p.Do("click Play");
			// Leaving by the menu must not carry the paused timeScale into the new game; the
			// checks below need wayPass to grow again.
			OfflineGameTests.Until(p, () => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game", 2);
			OfflineGameTests.Until(p, () => Game.I.incrementScore, 16);
			way = Game.I.wayPass;
			p.Do("wait 1");
			Assert.True(Game.I.wayPass > way);
		}
	}

	[Fact]
	public void ArrowsOffHidesTheOnScreenArrows()
	{
		using (var p = OfflineGameTests.Started(OfflineGameTests.Prefs())) {
			ShieldVisual.I.Activate();
			p.Do("key Escape", "wait 1", "click ArrowsToggle", "click ContinueButton", "wait 1");
			float x = PlayerShip.I.transform.position.x;
			// a touch where the left arrow was moves nothing
			p.Do("touch 180 200", "wait 0.5", "untouch");
			Assert.Equal(x, PlayerShip.I.transform.position.x);
		}
	}

	[Fact]
	public void PauseShowsTheOptionsTakesOneControlsTypeAndIsRefusedDuringTheFadeAndAfterGameOver()
	{
		using (var p = new Play(scene: "Game", prefsJson: OfflineGameTests.Prefs(controls: 2))) {
			p.Do("key Escape");
			// Escape right after the scene loads is refused: timeScale stays 1 and the game is not
			// paused.
			Assert.Equal(1, Time.timeScale);
			OfflineGameTests.Until(p, () => Game.I.incrementScore, 12);

			var s = p.Do("key Escape", "wait 1", "screen");
			// Setting controls to 2 in the prefs shows as the third toggle, Swipe, checked;
			// clicking Tilt unchecks it, so exactly one toggle stays checked.
			Assert.Contains("[ ButtonsToggle] [ TiltToggle] [x SwipeToggle]", s);
			s = p.Do("click TiltToggle", "screen");
			Assert.Contains("[ ButtonsToggle] [x TiltToggle] [ SwipeToggle]", s);
			Assert.Equal(1, Shared.options.controlsType);
			Assert.Contains("\\u0022controlsType\\u0022:1", File.ReadAllText(p.prefs));
			p.Do("click ContinueButton", "wait 1");

			p.Do("internet off");
			// With lifes at 1 and internet off, one hit ends the game, and Escape two seconds
			// later must not pause it.
			Game.I.lifes = 1;
			OfflineGameTests.Hit(p);
			p.Do("wait 2", "key Escape", "wait 1");
			Assert.Equal(1, Time.timeScale);
			Assert.DoesNotContain("PauseWindow", p.Screen());
		}
	}
}
