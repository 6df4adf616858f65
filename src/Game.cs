/*
 * Runs one play session. Awake loads saved data and the selected world's assets. Start is a
 * coroutine that fades in, optionally sets up an online duel, then runs tutorials and the
 * countdown, and finally loops through levels of normal and warp phases. Update steers the ship,
 * accumulates the distance score and handles pause. Deaths go through KillCoroutine, which either
 * respawns the player with a shield or saves results and opens the game-over window.
 * controlsEnabled is the shared gate: Update steers only while it is true, PauseOnDeath waits on
 * it, and kills are ignored while it is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Game : MonoBehaviour {
	public static Game I;

	/// <summary>
	/// Being static, it outlives scene reloads. Awake forces online mode only when it equals 1; any
	/// other value leaves the inspector value of onlineMode as it is.
	/// </summary>
	public static int useOnlineMode = -1;

	public bool onlineMode = false;

	public int currentWorldId;
	public int currentShipId;
	public GameData data;
	public WorldData worldData;
	public WorldConsts worldConsts;

	public float wayPass = 0;
	public GameObject shieldCollectParticles;
	public GameObject coinsCollectParticles;
	public GameObject mirrorVisual;

	public int coinsCollectedPerLevel = 0;
	public bool incrementScore = false;
	public bool controlsEnabled = false;

	[System.NonSerialized]
	public Transform playerTransform;
	public bool alive = true;
	Vector3 shift = Vector3.zero;
	Vector3 move = Vector3.zero;

	public ShipData shipData;

	public int level = 1;
	public float fullSpeed = 1;
	public int lifes = 3;

	public Transform obstacleSpawnLine;

	public bool warpMode = false;
	public bool mirrorMode = false;
	public float warpSpeedAdd = 0f;

	public bool triggerClientWarpStart;
	public bool triggerClientWarpEnd;

	public int opponentLifes;
	public int opponentWins = -1;

	bool inverseXY = false;
	int score;

	void Awake () {
		I = this;

		BuildConsole.Create(true);

		Shared.Load();

		data = Resources.Load<GameData>("Data/GameData");
		data.Init();

		if (useOnlineMode == 1) {
			onlineMode = true;
		}

		if (onlineMode) {
			currentWorldId = Shared.data.selectedWorldOnlineId;
		} else {
			currentWorldId = Shared.data.selectedWorldId;
		}

		// World ids start at 0 and asset folders at 1, so id 0 loads "Worlds/World1/World1".
		int worldId = currentWorldId + 1;
		worldData = Resources.Load<WorldData>("Worlds/World" + worldId + "/World" + worldId);
		worldConsts = worldData.consts;

		if (GoogleAnalytics.I) {
			string worldName = "" + (onlineMode ? "ONLINE " : "") + worldData.nameForAnalytics;
			GoogleAnalytics.I.LogScreen(worldName);
			GoogleAnalytics.I.LogEvent("Begin level", worldName, worldName, currentWorldId);
			GoogleAnalytics.I.DispatchHits();
		}
	}

	public float GetFullSpeed () {
		if (worldData == null) {
			return 0;
		}
		// An online client returns the stored fullSpeed instead of computing it. In every other
		// case the value is computed from worldConsts and cached in fullSpeed, which
		// UpdateClientSpeed sends over the network.
		if (onlineMode && Network.isClient) {
			return fullSpeed;
		}

		fullSpeed = worldConsts.GetFullSpeed();

		return fullSpeed;
	}

	public void RunBeginWarp () {
		StartCoroutine(BeginWarp());
	}

	public void RunEndWarp () {
		StartCoroutine(EndWarp());
	}

	IEnumerator Start () {
		DuelStart.I.Init();

		coinsCollectedPerLevel = 0;

		currentShipId = Shared.data.selectedShipId;

		PlayerShip.Load(currentShipId).Initialize(PlayerShip.InitMode.Player);
		lifes = PlayerShip.I.lifes;
		playerTransform = PlayerShip.I.transform;

		Shader.SetGlobalFloat("_WarpMode", 0);
		Shader.SetGlobalFloat("_PlanetsAlpha", 1);

		yield return UIFadeToBlack.I.Hide();

		if (onlineMode) {
			yield return DuelStart.I.Show();
			yield return NetworkGame.I.Begin();
			// After a timeout the wins, position and speed syncing are skipped, and play continues
			// as if offline via the bot.
			if (NetworkGame.I.disconnectedByTimout) {
				yield return DuelStart.I.Hide();
			} else {
				NetworkGame.SendPlayerWins(Shared.data.onlineWins);
				yield return DuelStart.I.Hide();
				NetworkGame.I.BeginSendMyPosition();
				StartCoroutine(UpdateClientSpeed());
			}
		} else {
			DuelStart.I.HideGameObjects();
		}

		UITopPanel.I.visible = true;
		controlsEnabled = true;

		if (!onlineMode) {
			yield return UIControlsTutorial.I.Show();
			yield return UIStarsTutorial.I.Show();
		}

		if (NetworkGame.I.disconnectedByTimout) {
			// If online samoletiki are disconnected by timout we need
			// stil show obstacles (so emulate server game)
			Bot.I.BeginAI();
		}

		// Countdown runs on its own; this loop just polls it each frame until its animation ends.
		Countdown.I.Execute();
		while (Countdown.I.animating) {
			yield return null;
		}

		if (!onlineMode) {
			incrementScore = true;
		}

		UFO.I.Begin();
		UniverceQuake.I.StartUpdate();

		// Only offline play, the server or a timed-out client drives the level loop. A connected
		// online client ends Start here.
		if (!onlineMode ||
			(onlineMode && NetworkGame.isServer) ||
			(onlineMode && NetworkGame.I.disconnectedByTimout)) {

			// Worlds with onlyWarpMode enter warp once and never leave it; each pass of the loop
			// is one more level.
			if (worldData.onlyWarpMode) {
				NetworkGame.StartWarp();
				yield return BeginWarp();
				while (true) {
					UFO.I.Unpause();
					yield return worldData.WarpMode();
					yield return PauseOnDeath();
					level += 1;
					SoundPlayHelper.Play(SoundData.I.nextLevel);
					NetworkGame.SyncLevel(level);
				}
			} else {
				while (true) {
					UFO.I.Unpause();
					yield return worldData.NormalMode();
					yield return PauseOnDeath();
					// Warp begins only once the UFO is no longer active.
					while (UFO.I.isActive) {
						yield return null;
					}
					NetworkGame.StartWarp();
					yield return BeginWarp();
					yield return worldData.WarpMode();
					NetworkGame.EndWarp();
					yield return EndWarp();
					yield return PauseOnDeath();
					level += 1;
					SoundPlayHelper.Play(SoundData.I.nextLevel);
					NetworkGame.SyncLevel(level);
				}
			}
		}
	}

	/// <summary>
	/// Holds the level loop while controlsEnabled is false, that is while a death is being handled
	/// or the game has ended.
	/// </summary>
	IEnumerator PauseOnDeath() {
		while (!controlsEnabled) {
			yield return null;
		}
	}

	IEnumerator UpdateClientSpeed () {
		// 1/5 second gives five speed syncs per second.
		WaitForSeconds interval = new WaitForSeconds(1f / 5);
		while (true) {
			NetworkGame.SyncSpeed(fullSpeed);
			yield return interval;
		}
	}

	/// <summary>
	/// Zooms the orthographic camera in to 80% over 2 seconds, then back out over 0.5 seconds; size
	/// 5 goes to 4 and back to 5. Lerp clamps t, so overshooting the last frame stays at the end
	/// value.
	/// </summary>
	IEnumerator BeginWarp () {
		Camera cam = Camera.main;
		float zoom = cam.orthographicSize;
		float targetZoom = zoom * 0.8f;
		float time = 0;
		float maxTime = 2;
		while (time < maxTime) { // increase
			time += Time.deltaTime;
			cam.orthographicSize = Mathf.Lerp(zoom, targetZoom, time / maxTime);
			yield return null;
		}

		DropDistortion.Add(Camera.main.WorldToScreenPoint(playerTransform.position));

		time = 0;
		maxTime = 0.5f;
		// Warp flags and sound switch on between the two zoom phases, while the planets hide at
		// once.
		warpMode = true;
		warpSpeedAdd = 1f;
		PlayWarpSound();
		Shader.SetGlobalFloat("_PlanetsAlpha", 0f);
		while (time < maxTime) { // decrease
			time += Time.deltaTime;
			cam.orthographicSize = Mathf.Lerp(targetZoom, zoom, time / maxTime);
			yield return null;
		}

		// The warp shader mode turns on only after the zoom-out has finished.
		Shader.SetGlobalFloat("_WarpMode", 1);
	}

	IEnumerator EndWarp () {
		warpMode = false;
		Shader.SetGlobalFloat("_WarpMode", 0);

		// warpSpeedAdd falls by 1 per second from the 1 set in BeginWarp, so the planets fade back
		// in over about a second.
		while (warpSpeedAdd > 0) {
			warpSpeedAdd -= Time.deltaTime;
			Shader.SetGlobalFloat("_PlanetsAlpha", 1 - warpSpeedAdd);
			yield return null;
		}
	}

	public void PlayWarpSound () {
		if (worldData != null && worldData.blackHoleLevel) {
			SoundPlayHelper.Play(SoundData.I.warpBlackhole);
		} else {
			SoundPlayHelper.Play(SoundData.I.warp);
		}
	}

	/// <summary>
	/// In mirror mode the ship is kept on the x ≥ 0 half. A ship on the left is reflected across
	/// the centre, and inverseXY flips the steering so input still matches what is seen.
	/// </summary>
	public void SetMirrorMode (bool _mirrorMode) {
		SoundPlayHelper.Play(SoundData.I.mirror);
		mirrorMode = _mirrorMode;

		if (_mirrorMode) {
			Vector3 pos = playerTransform.position;
			if (pos.x < 0) {
				pos.x = -pos.x;
				playerTransform.position = pos;
				inverseXY = true;
			}
		} else {
			inverseXY = false;
		}
	}

	IEnumerator LostConnection () {
		NetworkGame.I.lostConnectionMessage.SetActive(true);
		yield return new WaitForSeconds(2);
		Loading.firstPass = true;
		Loading.Load("Menu");
	}

	void Update () {
		// Checked every frame while offline; the message it shows marks the lost-connection
		// coroutine as started, so it starts once.
		if (onlineMode && !NetworkGame.I.lostConnectionMessage.activeSelf && Application.internetReachability == NetworkReachability.NotReachable) {
			controlsEnabled = false;
			StartCoroutine(LostConnection());
		}

		// This fires on every frame while opponentDied is set; OnlinePlayerWin acts only once
		// because it clears controlsEnabled.
		if (onlineMode && NetworkGame.I.opponentDied) {
			if (PlayerShip.networkOpponent != null && PlayerShip.networkOpponent.gameObject.activeSelf) {
				PlayerShip.networkOpponent.gameObject.SetActive(false);
			}
			OnlinePlayerWin();
		}

		if (controlsEnabled) {
			if (incrementScore) {
				// Distance is speed times time, ten times faster in X100Mode; speed 2 at 0.02 s
				// adds 0.04.
				wayPass += GetFullSpeed() * Time.deltaTime * (X100Mode.active ? 10 : 1);
			}

			float steer = 0;
			
			// Type 0 reads keys or on-screen buttons, and holding both sides gives 0. Type 1 uses
			// tilt, where an x of 0.25 already means full steer. Type 2 steers toward the touch
			// point in proportion to the distance, saturating at 1 world unit.
			switch (Shared.options.controlsType) {
				case 0:
					steer -= (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || UILeftButton.I.pressed) ? 1 : 0;
					steer += (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow) || UIRightButton.I.pressed) ? 1 : 0;
					break;
				case 1: 
					steer += Mathf.Clamp(Input.acceleration.x * 4, -1, 1);
					break;
				case 2:
					if (SwipeControls.I.pressed) {
						float shipX = playerTransform.position.x;
						float targetX = SwipeControls.I.pos.x;
						// Under inverseXY both the ship x here and the final steer are negated, so
						// the touch target is compared against the mirrored ship position.
						if (inverseXY) {
							shipX = -shipX;
						}
						steer += Mathf.Clamp(targetX - shipX, -1, 1);
					}
					break;
			}

			if (inverseXY) {
				steer = -steer;
			}
			move.x = PlayerSideSpeed(move.x, steer);
			Vector3 newPos = playerTransform.position;
			newPos.x += move.x * Time.deltaTime * worldData.consts.shiftSpeed;

			float sideGravity = Nebulas.I.gravity.x;
			newPos.x += sideGravity * Time.deltaTime;

			// Keeps the ship within the visible half-width on both sides.
			float distToSideLimit = GetDistanceToSideLimit();
			newPos.x = Mathf.Clamp(newPos.x, -distToSideLimit, distToSideLimit);

			// проверка зеркального режима
			if (mirrorMode) {
				// Crossing the centre reflects position and velocity and toggles inverseXY, so the
				// ship bounces off the centre line.
				if (newPos.x < 0) {
					inverseXY = !inverseXY;
					newPos.x = -newPos.x;
					move.x = -move.x;
				}
			}

			playerTransform.position = newPos;
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnPauseClick();
		}

		// Fractional seconds since load, so 3.75 gives 0.75.
		Shader.SetGlobalFloat("_Time01", Time.timeSinceLevelLoad - (int)Time.timeSinceLevelLoad);

		if (Input.GetKeyDown(KeyCode.Q)) {
			Bot.I.OnDeath();
		}
	}

	/// <summary>
	/// Returns LinearLerpUtilites.LinearLerp with a step of deltaTime times shiftAcceleration, or 0
	/// when there is no worldData.
	/// </summary>
	public float PlayerSideSpeed (float prevSpeed, float dir) {
		if (worldData == null) {
			return 0;
		}
		return LinearLerpUtilites.LinearLerp(prevSpeed, dir, Time.deltaTime * worldData.consts.shiftAcceleration);
	}

	/// <summary>
	/// Half the visible width in world units; size 5 with aspect 1.6 gives 8.
	/// </summary>
	public static float GetDistanceToScreenSide () {
		return Camera.main.orthographicSize * Camera.main.aspect;
	}

	public static float GetDistanceToScreenTop () {
		return Camera.main.orthographicSize;
	}

	public static float GetDistanceToSideLimit () {
		return GetDistanceToScreenSide();
	}

	/// <summary>
	/// Respawns the ship at x = 0. When nebulas exist, it goes instead to 80% of the half-width on
	/// the side away from the nearest one; with a nebula at 3 and a half-width of 8, that is -6.4.
	/// </summary>
	public void ActivateShieldAndPlaceCenter () {
		ShieldVisual.I.Activate();
		Vector3 pos = PlayerShip.I.transform.position;
		pos.x = 0;
		if (Nebulas.count > 0) {
			Nebula nebula = Nebulas.GetNearest(pos.x);
			if (nebula != null) {
				pos.x = GetDistanceToScreenSide() * 0.8f * Mathf.Sign(-nebula.transform.position.x);
			}
		}
		PlayerShip.I.transform.position = pos;
		PlayerShip.I.Blink();
		NetworkGame.BlinkShip();
	}

	/// <summary>
	/// Returns at once if controlsEnabled is already false, so repeated hits during death handling
	/// cost only one life. At zero lives the ship hides and the video reward window runs. lifes is
	/// checked again afterwards, so its value then chooses between respawn and game over.
	/// </summary>
	IEnumerator KillCoroutine (System.Action deathFX) {
		if (!controlsEnabled) {
			yield break;
		}
		controlsEnabled = false;
		lifes--;
		deathFX();

		if (lifes == 0) {
			playerTransform.gameObject.SetActive(false);
			yield return VideoRewardWindow.I.ShowCoroutine();
		}

		if (lifes > 0) {
			controlsEnabled = true;
			playerTransform.gameObject.SetActive(true);
			ActivateShieldAndPlaceCenter();

			NetworkGame.SendPlayerLifes(lifes);
		} else {
			NetworkGame.Died();
			UpdateDataAndSave();
			StartCoroutine(WaitAndOpenGameOverWindow());
		}
	}

	/// <summary>
	/// Nebula deaths pass an empty effect, so no explosion or distortion is shown.
	/// </summary>
	public void KillPlayerNebula () {
		StartCoroutine(KillCoroutine(() => {
		}));
	}

	public void KillPlayer () {
		StartCoroutine(KillCoroutine(() => {
			DropDistortion.Add(Camera.main.WorldToScreenPoint(playerTransform.position));
			ExplosionParticles.Spawn(playerTransform.position);
		}));
	}

	/// <summary>
	/// Guarded by controlsEnabled, so wins and coins are granted once.
	/// </summary>
	public void OnlinePlayerWin () {
		if (controlsEnabled) {
			controlsEnabled = false;
			playerTransform.gameObject.SetActive(false);
			Shared.data.onlineWins++;
			Shared.data.coins += worldData.onlineWinCoinsReward;
			UpdateDataAndSave();
			print("YOU WIN ONLINE GAME!");
			StartCoroutine(WaitAndOpenGameOverWindow());
		}
	}

	void UpdateDataAndSave () {
		Shared.World world = Shared.GetWorld(currentWorldId);

		print("SAVED WORLD: " + world);

		// Stars come from the rounded score against the world's three thresholds. A share event is
		// raised only for a new best score with more than 2 stars.
		score = Util.Round(wayPass);
		int stars = Util.StarsCount(score, worldData.consts.star1Score, worldData.consts.star2Score, worldData.consts.star3Score);
		if (score > world.bestScore) {
			world.bestScore = score;
			if (stars > 2) {
				ShareWindow.shareEvent = new ShareWindow.Event(ShareWindow.Event.Type.NewHighscore, currentWorldId, worldData.nameForAnalytics, score);
			}
		}
		world.bestStars = Mathf.Max(world.bestStars, stars);

		// World is the entry of Shared.data.worlds itself, so lastWin and winsOnline set below are
		// saved with it.
		Shared.data.worlds[currentWorldId] = world;
		Shared.data.maxStarsCollected = Mathf.Max(Shared.data.maxStarsCollected, stars);
		Shared.data.maxScorePerLevel = Mathf.Max(Shared.data.maxScorePerLevel, score);
		Shared.data.totalScoreReached += score;
		Shared.data.totalCoinsCollected += coinsCollectedPerLevel;

		if (onlineMode) {
			// 1 means the opponent died, so this player won; 2 means this player lost.
			world.lastWin = NetworkGame.I.opponentDied ? 1 : 2;
			if (world.lastWin == 1) {
				world.winsOnline++;
			}
		}

		Shared.Save();
	}

	IEnumerator WaitAndOpenGameOverWindow () {
		// Offline play waits 1 second before the game-over window, while online play opens it at
		// once.
		if (!onlineMode) {
			yield return new WaitForSeconds(1);
		}
		SoundPlayHelper.Play(SoundData.I.gameOver);
		GameOverWindow.I.Show(new GameOverWindow.Data() {
			coins = coinsCollectedPerLevel,
			score = score,
			bestScore = Shared.data.worlds[currentWorldId].bestScore,
			star1score = worldData.consts.star1Score,
			star2score = worldData.consts.star2Score,
			star3score = worldData.consts.star3Score
		});
	}

	/// <summary>
	/// Pausing is ignored during game over or a fade. The timeScale check stops an already paused
	/// game from opening the window again.
	/// </summary>
	public void OnPauseClick () {
		if (GameOverWindow.I.gameObject.activeSelf) {
			return;
		}
		if (UIFadeToBlack.I.gameObject.activeSelf) {
			return;
		}
		if (Time.timeScale > 0.5f) {
			Time.timeScale = 0;
			PauseWindow.I.Show();
		}
	}

	public void OnUnpause () {
		Time.timeScale = 1;
	}

	/// <summary>
	/// Reloading the scene restarts the session; static fields such as useOnlineMode keep their
	/// values.
	/// </summary>
	public void Replay () {
		SceneManager.LoadScene("Game");
	}
}
