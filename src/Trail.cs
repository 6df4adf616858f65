/*
 * Holds a static helper that gathers Trail components under a GameObject, inactive ones included.
 */
using UnityEngine;

public class Trail : MonoBehaviour {

	public static void ActiveOnObject(GameObject go, bool state)
	{
		var trails = go.GetComponentsInChildren<Trail>(true);
	}
}
