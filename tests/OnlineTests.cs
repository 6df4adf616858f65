/*
 * Plays online duels from the menu. It checks the no-internet window, the wait for an opponent,
 * the bot that takes over when nobody joins, wins and losses, the dropping of obstacle ids out of
 * range in remote calls, and the return to the menu when the connection is lost. Play script
 * commands switch the internet off and on. Duel seeds the random generator and waits until the bot
 * game has started, so each test that uses it begins from the same point.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 6: the online duel: no internet, Photon connect and room, the bot after 15 s, win and loss.</summary>
public class OnlineTests
{
	/// <summary>
	/// The name of the active scene, used to tell Menu from Game.
	/// </summary>
	static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

	/// <summary>From the menu into an online game, up to the bot's start after the timeout.</summary>
	static Play Duel()
	{
		UnityEngine.Random.InitState(7);
		var p = Play.AtMenu();
		p.Do("click Online", "wait 1.5", "click Play");
		// Waits up to 2 s for the scene switch first, so that Game.I belongs to the game scene
		// before its controlsEnabled is read.
		OfflineGameTests.Until(p, () => Scene == "Game", 2);
		// Allows up to 25 s, because controls come on only after the wait for an opponent times
		// out and the bot takes over.
		OfflineGameTests.Until(p, () => Game.I.controlsEnabled, 25);
		return p;
	}

	[Fact]
	public void DuelWaitsForAnOpponentThenTheBotPlaysAndItsDeathWins()
	{
		using (var p = Play.AtMenu()) {
			var s = p.Do("click Online", "wait 1", "screen");
			Assert.Contains("\"WINS: 0\"", s);
			// With the internet off, Play shows the no-internet window and the scene stays Menu.
			s = p.Do("internet off", "click Play", "wait 1", "screen");
			Assert.Contains("No internet connection available", s);
			Assert.Equal("Menu", Scene);
			// shown again while it closes: it stays, and closes and shows again after
			s = p.Do("click Close", "wait 0.2", "click Play", "wait 1", "screen");
			Assert.Contains("No internet connection available", s);
			s = p.Do("click Close", "wait 1", "click Play", "wait 1", "screen");
			Assert.Contains("No internet connection available", s);

			p.Do("internet on", "click Close", "wait 1", "click Play");
			OfflineGameTests.Until(p, () => Scene == "Game", 2);
			Assert.True(Game.I.onlineMode);
			s = p.Do("wait 2", "screen");
			Assert.Contains("WAITING FOR OPPONENT", s);
			Assert.Contains("Analytics: event Begin level / ONLINE World 1", p.Log);
			Assert.Contains("room joined, total players: 1", p.Log);
			// At 2 + 12 s there is still no opponent. Within 4 more seconds the bot becomes
			// networkOpponent and disconnectedByTimout is set, so the timeout falls between 14 and
			// 18 s into the game scene.
			p.Do("wait 12");
			Assert.True(PlayerShip.networkOpponent == null);
			OfflineGameTests.Until(p, () => PlayerShip.networkOpponent != null, 4);
			Assert.True(NetworkGame.I.disconnectedByTimout);
			OfflineGameTests.Until(p, () => Game.I.controlsEnabled, 5);
			Assert.True(Bot.I.enabled);
			Assert.Equal(3, Game.I.opponentLifes);

			// the top panel shows the bot's lives, falling as it is hit; the bot dies: win, coins and wins +1
			Assert.Matches("UITopPanel: \"\\d+\" \"\\d\" \"3\"", p.Do("wait 0.1", "screen"));
			// Each key Q press, with 2.5 s after it, takes one of the bot's lives, 3 to 2; two
			// more presses finish it.
			p.Do("key Q", "wait 2.5");
			Assert.Matches("UITopPanel: \"\\d+\" \"\\d\" \"2\"", p.Screen());
			for (int i = 0; i < 2; i++) p.Do("key Q", "wait 2.5");
			s = p.Do("wait 1", "screen");
			// The win pays 100 coins and adds one online win.
			Assert.Contains("GameOverWindow: \"Y O U  W I N\" \"100\"", s);
			Assert.Equal(1, Shared.data.onlineWins);
			Assert.Equal(100, Shared.data.coins);
			// Back in the online menu, the last result reads "WIN" and the wins count reads 1.
			s = p.Do("click GameOverMenuButton", "wait 3", "screen");
			Assert.Contains("OnlineMenu", s);
			Assert.Contains("\"WIN\"", s);
			Assert.Contains("\"WINS: 1\"", s);
		}
	}

	[Fact]
	public void PlayerDyingLosesTheDuelWithNoVideoOffer()
	{
		using (var p = Duel()) {
			Game.I.lifes = 1;
			// With one life left, a single hit ends the duel as a loss; no video reward is offered
			// and nothing is paid.
			OfflineGameTests.Hit(p);
			var s = p.Do("wait 1", "screen");
			Assert.DoesNotContain("VideoRewardWindow", s);
			Assert.Contains("Y O U  L O O S E", s);
			Assert.DoesNotContain("Y O U  W I N", s);
			Assert.Equal(0, Shared.data.onlineWins);
			Assert.Equal(0, Shared.data.coins);
			s = p.Do("click GameOverMenuButton", "wait 3", "screen");
			Assert.Contains("\"LOOSE\"", s);
		}
	}

	[Fact]
	public void ObstacleIdsFromTheNetworkOutOfRangeAreDropped()
	{
		using (var p = Duel()) {
			var view = NetworkGame.I.GetComponent<PhotonView>();
			int before = EngineHost.Live().Count(g => g.GetComponent<Obstacle>() != null);
			var pos = new Vector3(3, 4, 0);
			// Ids -1, 4 and 99 are sent through both remote calls and must add no obstacle; id 0
			// then adds exactly one, which shows that the call itself works.
			foreach (int id in new[] { -1, 4, 99 }) {
				view.RPC("OnPlaceObstacle", PhotonTargets.All, id, pos, PhotonNetwork.time);
				view.RPC("OnPlaceObstacle5", PhotonTargets.All, id, pos, 1f);
			}
			Assert.Equal(before, EngineHost.Live().Count(g => g.GetComponent<Obstacle>() != null));
			view.RPC("OnPlaceObstacle", PhotonTargets.All, 0, pos, PhotonNetwork.time);
			Assert.Equal(before + 1, EngineHost.Live().Count(g => g.GetComponent<Obstacle>() != null));
		}
	}

	[Fact]
	public void LostConnectionInADuelShowsAMessageAndGoesBackToTheMenu()
	{
		using (var p = Duel()) {
			// Losing the internet mid-duel shows lostConnectionMessage at once and turns controls
			// off; 3 s later the menu scene is active again.
			var s = p.Do("internet off", "wait 0.5", "screen");
			Assert.True(NetworkGame.I.lostConnectionMessage.activeSelf);
			Assert.False(Game.I.controlsEnabled);
			p.Do("wait 3");
			Assert.Equal("Menu", Scene);
		}
	}
}
