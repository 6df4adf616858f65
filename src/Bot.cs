/*
 * Moves PlayerShip.networkOpponent by code. Init picks a random ship, win count and lives. BeginAI
 * enables Update, which each frame picks a steering target by the current warp mode's bot mode,
 * moves toward it and clamps the ship to the side limits. OnDeath takes one life. At zero it hides
 * the ship and calls Game.I.OnlinePlayerWin. Otherwise it recenters the ship, activates its shield
 * and makes it blink.
 */
using UnityEngine;

public class Bot : MonoBehaviour
{
	public static Bot I;
	void Awake()
	{
		I = this;
		// Stays disabled so that Update moves nothing before BeginAI is called.
		enabled = false;

	}

	public void  Init ()
	{
		// Integer Random.Range excludes the upper bound, so the ship id is 0 to 10 and wins are 5
		// to 19.
		NetworkGame.I.opponentShipId = Random.Range(0, 11);
		Game.I.opponentWins = Random.Range(5, 20);
		PlayerShip.Load (NetworkGame.I.opponentShipId).Initialize (PlayerShip.InitMode.Bot);
		Game.I.opponentLifes = PlayerShip.networkOpponent.lifes;

	}

	public void BeginAI()
	{
		enabled = true;
		tendsToPathTime = 0;
	}

	float tendsToPosition;
	float tendsToPathTime;
	float tendsAwayFromNebulaTime;
	float tendsToSafePlaceTime;
	float safePlace;

	public LayerMask obstaclesLayers;
	const float viewDistance = 7;
	float raycastInterval = 0.2f;

	WarpMode.BotMode GetMode()
	{
		if (WarpMode.current == null) return WarpMode.BotMode.Simple;

		return WarpMode.current.botMode;
	}

	Vector3 move = Vector3.zero;
	/// <summary>
	/// Clamps the gap to x into a steering input in [-1,1], blends it into move.x through
	/// PlayerSideSpeed, then steps by shiftSpeed. The start position is reread from the ship.
	/// </summary>
	Vector3 FolowXUpdate(Vector3 _pos, float x)
	{
		var pos = PlayerShip.networkOpponent.transform.position;

		float steer = x - pos.x;
		steer = Mathf.Clamp(steer, -1, 1);

		move.x = Game.I.PlayerSideSpeed(move.x, steer);

		pos.x += move.x * Time.deltaTime * Game.I.worldData.consts.shiftSpeed;

		return pos;
	}

	bool Raycast()
	{
		// Casts three upward rays, half a unit left, at the centre and half a unit right, each
		// viewDistance long. A hit from any of them counts.
		return Physics2D.Raycast(
			PlayerShip.networkOpponent.transform.position - Vector3.right * 0.5f,
			Vector3.up, viewDistance, obstaclesLayers.value) ||
			Physics2D.Raycast(
			PlayerShip.networkOpponent.transform.position,
			Vector3.up, viewDistance, obstaclesLayers.value) ||
			Physics2D.Raycast(
			PlayerShip.networkOpponent.transform.position + Vector3.right * 0.5f,
			Vector3.up, viewDistance, obstaclesLayers.value);
	}

	void Update()
	{
		Vector3 pos = PlayerShip.networkOpponent.transform.position;
		switch (GetMode())
		{
		case WarpMode.BotMode.Simple:
			// The ship holds course until a ray hits an obstacle, then follows the nearest
			// waypoint for two seconds.
			if (tendsToPathTime > Time.time)
			{
				pos = FolowXUpdate(pos, Pathfinding.I.GetNearestWaypointX(pos));
			}
			else if (Raycast())
			{
				tendsToPathTime = Time.time + 2;
			}
			break;

		case WarpMode.BotMode.Explosive:
		{
				if (ExplosiveObstacle.nearest != null)
				{
					var nearestX = ExplosiveObstacle.nearest.transform.position.x;
					// Targets the side opposite the nearest explosive, at the screen distance
					// scaled by 0.5 plus 0.2 times Util.Rand(nearestX).
					float sign = -Mathf.Sign(nearestX);
					safePlace = Game.GetDistanceToScreenSide() * (0.5f + Util.Rand(nearestX) * 0.2f) * sign;

					pos = FolowXUpdate(pos, safePlace);
				} else
				{
					pos = FolowXUpdate(pos, 0);
				}
		}
			break;

		case WarpMode.BotMode.Nebula:
			tendsToPathTime = 0;
			Nebula nearestNebula = Nebulas.GetNearest(pos.x);
			if (nearestNebula != null)
			{
				var nearestNebulaX = nearestNebula.transform.position.x;
				float nebulaDeltaX = pos.x - nearestNebulaX;

				if (tendsAwayFromNebulaTime > Time.time)
				{
					move.x = Game.I.PlayerSideSpeed(move.x, Mathf.Sign(nebulaDeltaX));
					pos.x += move.x * Time.deltaTime * Game.I.worldData.consts.shiftSpeed;
				} else
				{
					// Within 1.5 units of the nearest nebula, the ship steers away from it for a
					// random 0.2 to 0.5 seconds.
					if ((nebulaDeltaX < 1.5f) && (nebulaDeltaX > -1.5f)) 
					{
						tendsAwayFromNebulaTime = Time.time + Random.Range(0.2f, 0.5f);
					}
				}

				// Nebula gravity is applied every frame, whether the ship is fleeing or not.
				pos.x += Nebulas.I.gravityBot.x * Time.deltaTime;

			} else
				pos = FolowXUpdate(pos, 0);
			break;
		
		case WarpMode.BotMode.Confet:
		if (ObstacleWarp5.nearest != null)
			pos = FolowXUpdate(pos, ObstacleWarp5.nearest.transform.position.x);
			break;
		}

		float side = Game.GetDistanceToSideLimit();
		pos.x = Mathf.Clamp(pos.x, -side, side);
		PlayerShip.networkOpponent.transform.position = pos;
	}
	public void TendsTopPathNow()
	{
		// Forces waypoint following for the next four seconds.
		tendsToPathTime = Time.time + 4;
	}

	public void OnDeath()
	{
		// A death while the ship is blinking is ignored.
		if (PlayerShip.networkOpponent != null && PlayerShip.networkOpponent.isBlink)
		{
			return;
		}
		Game.I.opponentLifes--;
		if (Game.I.opponentLifes <= 0)
		{
			PlayerShip.networkOpponent.gameObject.SetActive(false);
			NetworkGame.I.opponentDied = true;
			Game.I.OnlinePlayerWin();
		}
		else
		{
			Vector3 p = PlayerShip.networkOpponent.transform.position;
			p.x = 0;
			PlayerShip.networkOpponent.transform.position = p;
			OpponentShield.I.Activate();
			PlayerShip.networkOpponent.Blink();
		}
	}
}
