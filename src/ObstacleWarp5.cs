/*
 * Obstacle spanning the screen width that slides sideways between x = -2 and 2 while scrolling. It
 * kills an unshielded player; when hit by a shielded player, it bursts into a row of explosions
 * and is then destroyed. It ignores the path cleaner and keeps a static reference to the nearest
 * instance still ahead of the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleWarp5 : Obstacle
{
	public static ObstacleWarp5 nearest;
	public SpriteRenderer visualSpriteLeft;
	public Collider2D leftCollider;
	public Collider2D rightCollider;
	float movementXRange = 2f;
	float passWay;
	float dir;
	

	/// <summary>
	/// A zero direction leaves the obstacle with no sideways speed, because Update sets the x
	/// velocity to dir times 2.
	/// </summary>
	public void InitSideMovement(float _dir)
    {
		dir = _dir;
    }


	protected override void AfterStart()
	{
		visualSpriteLeft.sprite = visualSprite.sprite;
		visualSpriteLeft.color = visualSprite.color;
	}


	public override void OnPathCleanerCollide()
	{
	}


	public override bool OnPathClenerCollideSpawnLoot()
	{
		return false;
	}


	IEnumerator SpawnParticlesAndDestroy()
	{
		float dist = Game.GetDistanceToScreenSide();
		float step = dist * 2f / 5f;
		Vector3 pos = transform.position;
		List<float> shifts = new List<float>();

		// Produces six points from -dist to dist; with dist 5 they are -5, -3, -1, 1, 3, 5. The
		// half-step slack keeps the last point despite float rounding, and inserting at the front
		// or back at random shuffles their order.
		for (float i = -dist; i <= dist + step / 2f; i += step)
        {
			if (Random.value < 0.5f)
				shifts.Add(i);
            else
				shifts.Insert(0, i);
        }

		SoundPlayHelper.Play(SoundData.I.collision);

		foreach (float xx in shifts)
        {
			Vector3 ppos = pos;
			ppos.x = xx;
			ppos.y += Random.Range(-1f, 1f);
			ExplosionParticles.Spawn(ppos);
			yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        }

		SoundPlayHelper.Play(SoundData.I.collision);
		Destroy(gameObject);
	}


	public override void OnPlayerCollide()
	{
		if (ShieldVisual.I.active)
		{
			// The colliders are switched off first so that nothing hits the obstacle again while
			// the explosions play.
			leftCollider.enabled = false;
			rightCollider.enabled = false;
			visualSprite.enabled = false;
			visualSpriteLeft.enabled = false;
			StartCoroutine(SpawnParticlesAndDestroy());
		}
		else
		{
			SoundPlayHelper.Play(SoundData.I.collision);
			GameCamera.I.Shake();
			Game.I.KillPlayer();
		}
	}


	public override void OnBotCollide()
	{
		Bot.I.OnDeath();
	}


	void Update()
	{
		UpdateMovable();

		passWay += Time.deltaTime;

		Vector3 pos = transform.position;
		Vector2 vel = body.velocity;

		if (dir > 0f)
		{
			if (pos.x > movementXRange)
				dir = -1f;
		}
		else if (dir < 0f)
        {
			if (pos.x < -movementXRange)
				dir = 1f;
		}

		vel.x = dir * 2f;

		body.velocity = vel;


		// nearest is the lowest instance that is below the visibility line but still above the
		// player. It is cleared once that instance falls behind the player.
		if (nearest == this)
        {
			if (pos.y < PlayerShip.I.transform.position.y)
				nearest = null;
        }

		if (pos.y < BecameVisibleLine.y)
		{
			if (pos.y > PlayerShip.I.transform.position.y)
			{
				if (nearest != null)
				{
					if (pos.y < nearest.transform.position.y)
						nearest = this;
				}
				else
					nearest = this;
			}
		}
	}
}
