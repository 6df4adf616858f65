/*
 * Shakes the camera around the position it had at Awake. Shake sets a counter that the looping
 * Start coroutine spends on random offsets, while Update eases the camera back toward that
 * position every frame.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour
{
	public static GameCamera I;

	int shakeTime;
	Vector3 pos;
	float shakeForce = 0.3f;

	void Awake()
	{
		I = this;
		pos = transform.position;
	}

	IEnumerator Start()
	{
		while (true)
		{
			if (shakeTime > 0)
			{
				shakeTime--;
				transform.position = pos + new Vector3(Random.Range(-shakeForce, shakeForce), Random.Range(-shakeForce, shakeForce), 0);
				yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
			}
			else
				yield return null;
		}
	}

	public void Shake()
	{
		// This gives two jittered steps of 0.05–0.1 s each. A new call resets the counter rather
		// than adding to it.
		shakeTime = 2;
	}

	void Update()
	{
		transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 32);
	}
}
