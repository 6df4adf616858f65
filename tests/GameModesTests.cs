/*
 * Starts offline games in chosen worlds through OfflineGameTests helpers and checks each world's
 * special mode. It covers which obstacle kinds appear in warp, mirror mode, the rules for when the
 * UFO comes, how it is wounded, its laser and drone, explosives, nebulas and quakes. The tests
 * reach into the game's singletons (Game.I, UFO.I, UniverceQuake.I, PlayerShip.I and others) to
 * shorten timers, set lives or force states. They then advance time with Play.Do and poll with
 * Wait until a condition holds or the time limit runs out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 4: the game modes the worlds hold: warp-5 blocks, explosives, nebulas, mirror, the UFO, quakes.</summary>
public class GameModesTests
{
	/// <summary>
	/// Counts live game objects that carry a T and are active in the hierarchy, so inactive or
	/// hidden objects are not counted.
	/// </summary>
	static int Count<T>() where T : Component
	{
		return EngineHost.Live().Count(g => g.GetComponent<T>() != null && g.activeInHierarchy);
	}

	static void Wait(Play p, System.Func<bool> done, float seconds)
	{
		OfflineGameTests.Until(p, done, seconds);
	}

	[Fact]
	public void EachWorldsWarpHoldsItsMode()
	{
		// world 1: warp-5 blocks, 2: explosives, 3: nebulas, 4: mirror
		for (int world = 0; world < 4; world++) {
			using (var p = OfflineGameTests.Started(OfflineGameTests.Prefs(world))) {
				// Plenty of lives keeps the run going through the warp, and a normalModeTime of 1
				// brings the warp on quickly.
				Game.I.lifes = 99;
				Game.I.worldConsts.normalModeTime = 1;
				Wait(p, () => Game.I.warpMode, 20);
				Wait(p, () => WarpMode.current != null, 5);
				Assert.Contains("Field: level 1 warp", p.Screen());
				bool mirrorSeen = false, leftBlock = false;
				int warp5 = 0, explosives = 0, nebulas = 0;
				// Samples every 0.1 s for up to 60 steps, or until the warp ends. It keeps the
				// largest count seen for each obstacle kind, because obstacles come and go.
				for (int i = 0; i < 60 && WarpMode.current != null; i++) {
					p.Do("wait 0.1");
					warp5 = Mathf.Max(warp5, Count<ObstacleWarp5>());
					explosives = Mathf.Max(explosives, Count<ExplosiveObstacle>());
					nebulas = Mathf.Max(nebulas, Count<Nebula>());
					mirrorSeen |= Game.I.mirrorMode;
					// While mirror mode is on, no obstacle high up (y above 5) may sit left of x =
					// -0.5.
					if (Game.I.mirrorMode)
						leftBlock |= EngineHost.Live().Any(g => g.GetComponent<Obstacle>() != null && g.transform.position.y > 5 && g.transform.position.x < -0.5f);
				}
				// Comparing two booleans demands the mode in its own world and its absence in the
				// other three.
				Assert.Equal(world == 0, warp5 > 0);
				Assert.Equal(world == 1, explosives > 0);
				Assert.Equal(world == 2, nebulas > 0);
				Assert.Equal(world == 3, mirrorSeen);
				Assert.False(leftBlock);
			}
		}
		// world 5 runs warps only, from the start
		using (var p = OfflineGameTests.Started(OfflineGameTests.Prefs(4))) {
			p.Do("wait 3");
			Assert.True(Game.I.warpMode);
		}
	}

	/// <summary>
	/// Reads the non-public instance field lifes of UFO.I by reflection.
	/// </summary>
	static int UfoLifes { get { return (int)typeof(UFO).GetField("lifes", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(UFO.I); } }

	/// <summary>
	/// Sets the level and the quake flag, calls UFO.I.Unpause 30 times, and reports whether the UFO
	/// became active; the result also depends on which world was started.
	/// </summary>
	static bool UfoComes(int level, bool quake)
	{
		Game.I.level = level;
		UniverceQuake.I.active = quake;
		for (int i = 0; i < 30; i++) UFO.I.Unpause();
		return UFO.I.isActive;
	}

	[Fact]
	public void UfoComesFromLevelFiveNotInTheFirstWorldAndATapOrAShieldedHitWoundsIt()
	{
		using (var p = OfflineGameTests.Started(OfflineGameTests.Prefs(0))) {
			// World index 0 never gets the UFO, even at level 9.
			Assert.False(UfoComes(9, false));
		}
		using (var p = OfflineGameTests.Started(OfflineGameTests.Prefs(1))) {
			Game.I.worldConsts.blocksDensity = 0;
			// Level 4 is too early, and a quake keeps the UFO away at level 5; only level 5
			// without a quake brings it.
			Assert.False(UfoComes(4, false));
			Assert.False(UfoComes(5, true));
			Assert.True(UfoComes(5, false));
			Assert.Contains("U F O  A L E R T", p.Do("wait 0.1", "screen"));

			// the target state: a tap on the saucer wounds it
			ShieldVisual.I.Activate();
			Wait(p, () => UFO.I.target.gameObject.activeSelf, 10);
			var s = p.Screen();
			Assert.Contains("TAP THE UFO", s);
			// The screen dump gives the target's position as "ufo target x,y", and the two
			// captured numbers become the touch point.
			var at = System.Text.RegularExpressions.Regex.Match(s, "ufo target (\\d+),(\\d+)").Groups;
			p.Do("touch " + at[1] + " " + at[2], "untouch", "wait 0.2");
			// One tap takes one of the UFO's lives and leaves 1, and ufoFingerShowTimes goes to 1.
			Assert.Equal(1, UfoLifes);
			Assert.Equal(1, Shared.data.ufoFingerShowTimes);

			// shielded, flying into it wounds it
			p.Do("wait 3.5");
			Game.I.lifes = 3;
			ShieldVisual.I.Activate();
			// With the shield on, putting the ship on the UFO must take its last life, down to 0,
			// while the ship keeps all 3 of its own.
			PlayerShip.I.transform.position = UFO.I.transform.position;
			p.Do("wait 0.1");
			Assert.Equal(0, UfoLifes);
			Assert.Equal(3, Game.I.lifes);
		}
	}

	[Fact]
	public void UfoLaserCostsTheShipUnderItALife()
	{
		using (var p = OfflineGameTests.Started(OfflineGameTests.Prefs(1))) {
			Assert.True(UfoComes(5, false));
			Wait(p, () => UFO.I.laser.gameObject.activeSelf, 10);
			// the life goes while the beam burns
			Wait(p, () => Game.I.lifes < 3, 0.4f);
			Assert.Equal(2, Game.I.lifes);
		}
	}

	[Fact]
	public void UfoDroneReachesItsTargetAsSoonAtAnyFrameRate()
	{
		using (var p = OfflineGameTests.Started(OfflineGameTests.Prefs(1))) {
			Game.I.worldConsts.blocksDensity = 0;
			Game.I.lifes = 99;
			// Holds the drone's flight time at 30 and at 120 frames per second.
			var flight = new float[2];
			try {
				for (int i = 0; i < 2; i++) {
					EngineHost.FrameStep = i == 0 ? 1f / 30 : 1f / 120;
					var drone = Util.CloneNoParent(UFO.I.childSource);
					drone.transform.position = PlayerShip.I.transform.position + Vector3.up * 6;
					drone.SetActive(true);
					float from = Time.time;
					// The drone counts as arrived when the drone variable becomes null, that is,
					// when it has been destroyed.
					Wait(p, () => drone == null, 10);
					flight[i] = Time.time - from;
				}
			} finally {
				// The frame step lives on EngineHost, so it is set back to 1/30 even when the loop
				// throws.
				EngineHost.FrameStep = 1f / 30;
			}
			// Allows 10 percent either way: a 2.0 s flight at 30 fps accepts 1.8 to 2.2 s at 120
			// fps.
			Assert.InRange(flight[1], flight[0] * 0.9f, flight[0] * 1.1f);
		}
	}

	[Fact]
	public void ExplosiveKillsTheShipNearbyAndANebulaPullsItInAndSwallowsIt()
	{
		using (var p = OfflineGameTests.Started(OfflineGameTests.Prefs(0))) {
			Game.I.worldConsts.blocksDensity = 0;
			// Obstacle index 2 is expected to be an explosive and is placed 5 units above the
			// ship. Once no explosive is left, lifes must be 2.
			Game.I.data.obstacles[2].Place(PlayerShip.I.transform.position + Vector3.up * 5);
			Wait(p, () => Count<ExplosiveObstacle>() == 0, 6);
			Assert.Equal(2, Game.I.lifes);

		}
		using (var p = OfflineGameTests.Started(OfflineGameTests.Prefs(0))) {
			Game.I.worldConsts.blocksDensity = 0;
			// Obstacle index 3 places a nebula to the right of the ship. It must hold 2 to 4
			// collectables, pull the ship past x = 0.5 with a positive gravity x, and take a
			// second life, after which the ship is expected at a negative x.
			var nebula = Game.I.data.obstacles[3].Place(new Vector3(2.5f, 2, 0));
			p.Do("wait 0.1");
			Assert.InRange(nebula.GetComponentsInChildren<Collectable>().Length, 2, 4);
			Wait(p, () => PlayerShip.I.transform.position.x > 0.5f, 6);
			Assert.True(Nebulas.I.gravity.x > 0);
			Wait(p, () => Game.I.lifes == 1, 6);
			Assert.True(PlayerShip.I.transform.position.x < 0);
		}
	}

	[Fact]
	public void QuakesComeNowAndThenShakingTheViewAndEnd()
	{
		// A fixed random seed makes quake timing repeat exactly from run to run.
		UnityEngine.Random.InitState(5);
		using (var p = new Play(scene: "Game", prefsJson: OfflineGameTests.Prefs())) {
			// An interval and duration of 1 let a quake begin within the 12 s wait and end within
			// the later 2 s wait.
			UniverceQuake.I.interval = 1;
			UniverceQuake.I.duration = 1;
			Wait(p, () => UniverceQuake.I.active, 12);
			// The camera rests at (0, 0, -10); any sample away from that point counts as a shake.
			var rest = new Vector3(0, 0, -10);
			bool shaken = false;
			for (int i = 0; i < 10; i++) {
				p.Do("wait 0.05");
				shaken |= Camera.main.transform.position != rest;
			}
			Assert.True(shaken);
			Wait(p, () => !UniverceQuake.I.active, 2);
		}
	}
}
