/*
 * Moves the path cleaner sideways across the track. On the host it picks a new target x every one
 * to two seconds, eases toward it, and sends its position to the client five times a second. On a
 * client it only takes positions from UpdateClientPosition. Every entity it touches gets the
 * collision callback, and loot drops at most once per lootDropInterval.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PathCleaner : MonoBehaviour
{
	public static PathCleaner I;
	float tendsToPosition;
	Vector3 move = Vector3.zero;
	float nextPlaceTime;
	bool clientMode;


	void Awake()
	{
		I = this;
	}


	IEnumerator Start()
	{
		if (Game.I.onlineMode)
		{
			// Online play waits until the opponent ship exists before choosing host or client
			// behaviour.
			while (PlayerShip.networkOpponent == null)
				yield return null;

			if (!(NetworkGame.isServer || NetworkGame.I.disconnectedByTimout))
			{
				clientMode = true;
				yield break;
			}

			if (!NetworkGame.I.disconnectedByTimout)
				StartCoroutine(SyncToClient());
		}

		WaitForSeconds delay = new WaitForSeconds(1f);

		nextPlaceTime = Time.time;

		while (true)
		{
			yield return delay;

			ChangePosition();

			delay = new WaitForSeconds(Random.Range(1f, 2f));
		}
	}


	IEnumerator SyncToClient()
	{
		WaitForSeconds interval = new WaitForSeconds(0.2f);

		while (true)
		{
			NetworkGame.SendPathCleanerPositionToClient(transform.position);
			yield return interval;
		}
	}


	public void UpdateClientPosition(Vector3 pos)
	{
		transform.position = pos;
	}


	public void ChangePosition()
	{
		float dist = Game.GetDistanceToScreenSide();
		dist = dist * .8f;
		// Targets lie within 80% of the distance to the screen side. Mirror mode allows only the
		// positive side, so a distance of 5 gives targets from 0 to 4.
		tendsToPosition = Random.Range(Game.I.mirrorMode ? 0f : -dist, dist);
	}


	public void TeleportToNewPosition()
	{
		Vector3 pos = transform.position;
		pos.x = tendsToPosition;
		transform.position = pos;
	}


	void OnTriggerEnter2D(Collider2D other)
	{
		Entity entity = other.GetComponent<Entity>();

		if (entity != null)
		{
			if (!clientMode && entity.OnPathClenerCollideSpawnLoot() && nextPlaceTime < Time.time)
			{
				nextPlaceTime = Time.time + Game.I.worldData.consts.lootDropInterval;

				CollectableData data = Game.I.data.coins;
				if (Random.value < Game.I.worldData.consts.shieldDropChance)
					data = Game.I.data.shield;
				data.Spawn(transform.position);
			}

			// Clients skip the loot drop but still notify the entity.
			entity.OnPathCleanerCollide();
		}
	}


	void Update()
	{
		if (Game.I.worldData == null)
			return;

		if (clientMode)
			return;
			
		Vector3 pos = transform.position;

		float dx = tendsToPosition - pos.x;

		move.x = Game.I.PlayerSideSpeed(move.x, dx);

		pos.x += move.x * Time.deltaTime * Game.I.worldData.consts.shiftSpeed * 0.5f;
		float xlimit = Game.GetDistanceToSideLimit();
		pos.x = Mathf.Clamp(pos.x, -xlimit, xlimit);
		
		transform.position = pos;
	}
}
