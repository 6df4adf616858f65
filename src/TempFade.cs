/*
 * Shows its Image fully opaque and waits until game controls are enabled. It then fades alpha out
 * at 4 per second, about a quarter second, and destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TempFade : MonoBehaviour 
{
	IEnumerator Start () 
	{
		var image = GetComponent<Image>();
		var c = image.color;
		c.a = 1;
		image.color = c;
		
		while(!Game.I.controlsEnabled)
		{
			yield return null;
		}
		
		while(c.a > 0)
		{
			c.a -= Time.deltaTime * 4;
			image.color = c;
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
