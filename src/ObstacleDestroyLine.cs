/*
 * Exposes the scene's instance through the static I, set in Awake.
 */
using UnityEngine;

public class ObstacleDestroyLine : MonoBehaviour
{
	public static ObstacleDestroyLine I;


	void Awake()
	{
		I = this;
	}
}
