using System;
using UnityEngine;
using Xunit;

/// <summary>Job 3: the offline game, from the planets menu's play to game over and back.</summary>
public class OfflineGameTests
{
	/// <summary>Saves for a game started at the Game scene: worlds 0..4 in id order, tutorial seen.</summary>
	internal static string Prefs(int world = 0, Action<Shared.Data> data = null, int controls = 0)
	{
		var d = new Shared.Data { version = 5, selectedWorldId = world, selectedWorldOnlineId = world, selectedShipId = 0, controlsTutorialViewed = true };
		for (int i = 0; i < 5; i++) d.worlds.Add(new Shared.World { id = i });
		if (data != null) data(d);
		var o = new Shared.Options { epilepsyMessageViewed = true, controlsType = controls };
		return "{\"Data\":" + Q(JsonUtility.ToJson(d)) + ",\"Options\":" + Q(JsonUtility.ToJson(o)) + "}";
	}

	static string Q(string s) { return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }

	/// <summary>Runs the game a tenth of a second at a time until the condition holds, at most the seconds given.</summary>
	internal static void Until(Play p, Func<bool> done, float seconds)
	{
		for (float t = 0; !done(); t += 0.1f) {
			Assert.True(t < seconds, "not reached in " + seconds + " s");
			p.Do("wait 0.1");
		}
	}

	static float X { get { return PlayerShip.I.transform.position.x; } }

	/// <summary>A block dropped onto the player's ship.</summary>
	internal static void Hit(Play p)
	{
		Game.I.data.obstacles[0].Place(PlayerShip.I.transform.position);
		p.Do("wait 0.2");
	}

	[Fact]
	public void PlanetsPlayRunsAGameToGameOverAndBackToThePlanets()
	{
		UnityEngine.Random.InitState(3);
		using (var p = Play.AtMenu()) {
			p.Do("click Planets", "wait 1.5", "click Play");
			Until(p, () => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game", 2);
			Assert.True(UIFadeToBlack.I.gameObject.activeSelf);
			Until(p, () => p.Screen().Contains("HOLD LEFT OR RIGHT"), 2);
			Assert.False(UIFadeToBlack.I.gameObject.activeSelf);
			Until(p, () => p.Screen().Contains("UIStarsTutorial: \"50\" \"100\" \"200\""), 6);
			Until(p, () => p.Screen().Contains("Countdown: \"3\""), 4);
			Assert.False(Game.I.incrementScore);
			Until(p, () => Game.I.incrementScore, 4);
			Assert.True(Game.I.controlsEnabled);
			Assert.True(Shared.data.controlsTutorialViewed);

			// steering by keys, and the score counts distance
			float x = X, way = Game.I.wayPass;
			p.Do("hold D", "wait 0.5", "release D");
			Assert.True(X > x + 0.5f);
			x = X;
			p.Do("hold LeftArrow", "wait 0.5", "release LeftArrow");
			Assert.True(X < x - 0.5f);
			Assert.True(Game.I.wayPass > way);

			// a coin adds to the balance; a hit costs a life and respawns the ship shielded
			int coins = Shared.data.coins;
			Game.I.data.coins.Spawn(PlayerShip.I.transform.position);
			p.Do("wait 0.2");
			Assert.Equal(coins + 1, Shared.data.coins);
			int lifes = Game.I.lifes;
			Hit(p);
			Assert.Equal(lifes - 1, Game.I.lifes);
			Assert.True(ShieldVisual.I.active);
			Assert.Equal(0, X);
			// the top panel: score and lives, no opponent lives offline
			var s = p.Screen();
			Assert.Matches("UITopPanel: \"\\d+\" \"" + Game.I.lifes + "\" \\[PauseButton\\]", s);
			Assert.Contains("Field: level 1 ship 540,384 shielded", s);

			// the last life: the video offer, then game over with the score at two of three stars
			Until(p, () => !ShieldVisual.I.active, 12);
			Game.I.lifes = 1;
			Game.I.wayPass = 120;
			Hit(p);
			s = p.Do("wait 0.5", "screen");
			Assert.Contains("VideoRewardWindow", s);
			s = p.Do("click NoThanksButton", "wait 4", "screen");
			Assert.Contains("GameOverWindow: \"S C O R E\" \"120\" \"B E S T\" \"120\"", s);
			Assert.True(GameOverWindow.I.star1.gameObject.activeSelf);
			Assert.True(GameOverWindow.I.star2.gameObject.activeSelf);
			Assert.False(GameOverWindow.I.star3.gameObject.activeSelf);
			Assert.Equal(120, Shared.data.worlds[0].bestScore);
			Assert.Equal(2, Shared.data.worlds[0].bestStars);
			Assert.Contains("\\u0022bestScore\\u0022:120", System.IO.File.ReadAllText(p.prefs));

			s = p.Do("click GameOverMenuButton", "wait 3", "screen");
			Assert.Contains("PlanetsMenu", s);
			Assert.Contains("\"H I G H  S C O R E\" \"120\"", s);
		}
	}

	/// <summary>A game from the Game scene on the given saves, run up to the end of the countdown.</summary>
	internal static Play Started(string prefsJson)
	{
		UnityEngine.Random.InitState(5);
		var p = new Play(scene: "Game", prefsJson: prefsJson);
		Until(p, () => Game.I.incrementScore, 12);
		return p;
	}

	[Fact]
	public void LowerScoreKeepsTheBestStarsCountFromTheirThresholdsAndReplayRestarts()
	{
		using (var p = Started(Prefs(data: d => { d.worlds[0].bestScore = 500; d.worlds[0].bestStars = 3; }))) {
			// no internet: no video offer, straight to game over
			p.Do("internet off");
			Game.I.lifes = 1;
			Game.I.wayPass = 100;
			Hit(p);
			var s = p.Do("wait 4", "screen");
			Assert.Contains("GameOverWindow: \"S C O R E\" \"100\" \"B E S T\" \"500\"", s);
			Assert.True(GameOverWindow.I.star2.gameObject.activeSelf);
			Assert.False(GameOverWindow.I.star3.gameObject.activeSelf);
			Assert.Equal(500, Shared.data.worlds[0].bestScore);
			Assert.Equal(3, Shared.data.worlds[0].bestStars);
			Assert.Equal(100, Shared.data.maxScorePerLevel);

			p.Do("click ReplayButton", "wait 1");
			Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.Equal(3, Game.I.lifes);
			Assert.Equal(0, Game.I.wayPass);
		}
	}

	[Fact]
	public void ACoinMetInTheFrameOfTheLastHitIsNotCollected()
	{
		using (var p = Started(Prefs())) {
			p.Do("internet off");
			Game.I.lifes = 1;
			Game.I.data.obstacles[0].Place(PlayerShip.I.transform.position);
			Game.I.data.coins.Spawn(PlayerShip.I.transform.position);
			var s = p.Do("wait 4", "screen");
			// the block's contact comes first and hides the ship: the coin's contact reaches no one
			Assert.Contains("\"C O I N S\" \"0\"", s);
			Assert.Equal(0, Shared.data.coins);
		}
	}

	[Fact]
	public void VideoOnTheLastLifeGivesOneMoreLifeOncePerGame()
	{
		using (var p = Started(Prefs())) {
			Game.I.lifes = 1;
			Hit(p);
			p.Do("wait 0.5", "click WatchVideoButton", "wait 1");
			Assert.Equal(1, Game.I.lifes);
			Assert.Equal(1, Shared.data.videoViewed);
			Assert.True(Game.I.controlsEnabled);
			Assert.True(ShieldVisual.I.active);

			// the second last life has no offer
			Until(p, () => !ShieldVisual.I.active, 12);
			Hit(p);
			var s = p.Do("wait 3", "screen");
			Assert.DoesNotContain("VideoRewardWindow", s);
			Assert.Contains("GameOverWindow", s);
		}
	}

	[Fact]
	public void ShieldedHitsCostNoLifeUntilTheShieldEnds()
	{
		using (var p = Started(Prefs())) {
			Game.I.data.shield.Spawn(PlayerShip.I.transform.position);
			p.Do("wait 0.2");
			Assert.True(ShieldVisual.I.active);
			Hit(p);
			Hit(p);
			Assert.Equal(3, Game.I.lifes);
			Assert.DoesNotContain(EngineHost.Live(), g => g.GetComponent<Obstacle>() != null && (g.transform.position - PlayerShip.I.transform.position).magnitude < 1);

			Until(p, () => !ShieldVisual.I.active, 12);
			Hit(p);
			Assert.Equal(2, Game.I.lifes);
		}
	}

	[Fact]
	public void SteeringFollowsTheControlsTypeAndIsInvertedInMirrorMode()
	{
		using (var p = Started(Prefs(controls: 1))) {
			ShieldVisual.I.Activate();
			// tilt (1): the keys do nothing, a right tilt steers right
			float x = X;
			p.Do("hold D", "wait 0.5", "release D");
			Assert.Equal(x, X);
			p.Do("tilt 0.5", "wait 0.5", "tilt 0");
			Assert.True(X > x + 0.5f);

			// keys and buttons (0): the on-screen left button steers left
			Shared.options.controlsType = 0;
			x = X;
			p.Do("wait 0.1", "touch 180 200", "wait 0.5", "untouch");
			Assert.True(X < x - 0.5f);

			// swipe (2): the ship goes toward the finger
			Shared.options.controlsType = 2;
			p.Do("wait 0.1", "touch 1000 960", "wait 1.5");
			Assert.True(X > 1.5f);
			p.Do("untouch");

			// mirror: a ship on the left goes to the right, and the keys are inverted
			Shared.options.controlsType = 0;
			p.Do("hold A");
			Until(p, () => X < -1, 3);
			p.Do("release A", "wait 0.5");
			Game.I.SetMirrorMode(true);
			Assert.True(X > 0);
			x = X;
			p.Do("hold A", "wait 0.3", "release A");
			Assert.True(X > x);
		}
	}

	[Fact]
	public void LevelRunsNormalThenWarpThenTheNextLevelFaster()
	{
		using (var p = Started(Prefs())) {
			Game.I.lifes = 99;
			Game.I.worldConsts.normalModeTime = 1;
			float speed = Game.I.GetFullSpeed();
			Until(p, () => Game.I.warpMode, 20);
			Assert.True(Game.I.GetFullSpeed() > speed);
			Until(p, () => Game.I.level == 2, 30);
			Until(p, () => !Game.I.warpMode && Game.I.warpSpeedAdd <= 0, 5);
			Assert.True(Game.I.GetFullSpeed() > speed);
		}
	}
}
