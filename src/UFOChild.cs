/*
 * A homing drone that fixes the player ship's position at start, launches straight up, and curves
 * toward that point while accelerating. On arrival it explodes and kills any unshielded ship
 * within 1 unit horizontally, whether the player or the network opponent.
 */
using UnityEngine;

public class UFOChild : MonoBehaviour 
{
	Vector3 dir;
	float speed = 0;
	Vector3 tendToDir;
	Vector3 targetPos;

	void Start()
	{
		targetPos = PlayerShip.I.transform.position;

		var pos = transform.position;
		pos.z = targetPos.z;
		transform.position = pos;

		dir = (targetPos - pos).normalized;
		tendToDir = dir;
		// Starting upward makes the drone arc toward the target instead of flying straight at it.
		dir = Vector3.up;
	}

	void Update()
	{
		var pos = transform.position;

		// Arrival means within 1 unit, compared squared.
		if ((targetPos - pos).sqrMagnitude < 1)
		{
			Destroy(gameObject);
			ExplosionParticles.Spawn(transform.position);
            SoundData.I.blockExplosion.Play();

            if (!ShieldVisual.I.active && PlayerShip.I.gameObject.activeSelf)
            {
                var dist = Mathf.Abs(PlayerShip.I.transform.position.x - transform.position.x);

                if(dist < 1)
                {
				    Game.I.KillPlayer();
                }
			}


            if (!OpponentShield.I.active && PlayerShip.networkOpponent != null && PlayerShip.networkOpponent.gameObject.activeSelf)
            {
                var dist = Mathf.Abs(PlayerShip.networkOpponent.transform.position.x - transform.position.x);

                if(dist < 1)
                {
                           Bot.I.OnDeath();
                }
			}
		}
		else
		{
			tendToDir = (targetPos - pos).normalized;
			
			// A Lerp with t = deltaTime turns the heading partway toward the target each frame.
			dir = Vector3.Lerp(dir, tendToDir, Time.deltaTime);
			
			// Speed grows by 3 units a second, each second, and moves the drone by frame time, so it
			// flies alike at any frame rate.
			speed += Time.deltaTime * 3f;
			
			pos += dir * speed * Time.deltaTime;
			transform.position = pos;
		}
	}
}
