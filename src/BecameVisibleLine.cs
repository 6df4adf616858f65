/*
 * Stores this object's Y position in a static field during Awake.
 */
using UnityEngine;

public class BecameVisibleLine : MonoBehaviour 
{
	public static float y;
	void Awake ()
	{
		y = transform.position.y;
	}
}
