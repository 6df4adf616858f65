/*
 * Checks every frame and destroys its object as soon as DebugPanel.shipMode equals mode.
 */
using UnityEngine;

public class DestroyOnShipMode : MonoBehaviour 
{
	public int mode = 1;
	void Update()
	{
		if (DebugPanel.shipMode == mode)
		{
			Destroy(gameObject);
		}
	}
}
