/*
 * Keeps one instance so any code can spawn the yellow explosion prefab, unrotated, at a given
 * position.
 */
using UnityEngine;

public class ExplosionParticles : MonoBehaviour {

	public static ExplosionParticles I;

	public GameObject yellowExplosion;

	void Awake()
	{
		I = this;
	}

	public static void Spawn(Vector3 pos)
	{
		Instantiate (I.yellowExplosion, pos, Quaternion.identity);
	}
}
