/*
 * Plays a blink transition into and out of mirror mode. Start blinks, then turns on
 * MirrorPostfilter and Game's mirror mode, and waits until Game.I.mirrorMode turns false. It then
 * blinks again and destroys itself. waitngBlink stays true until the first blink ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class MirrorVisual : MonoBehaviour
{
	public SpriteRenderer whiteSprite;
	public GameObject line;
	public GameObject white;
    [NonSerialized]
    public bool waitngBlink = true;

	//////////////////////////////////////////////////////////////////////////

	public static MirrorVisual Create()
	{
		return UnityEngine.Object.Instantiate(Game.I.mirrorVisual).GetComponent<MirrorVisual>();
	}

	//////////////////////////////////////////////////////////////////////////

	IEnumerator Start()
	{
		yield return Blink();

		MirrorPostfilter.I.enabled = true;
		Game.I.SetMirrorMode(true);

        waitngBlink = false;

		while (Game.I.mirrorMode)
		{
			yield return null;
		}

		MirrorPostfilter.I.enabled = false;
		yield return Blink();

		Destroy(gameObject);
	}

	IEnumerator Blink()
	{
		line.SetActive(false);
		white.SetActive(false);

		for (int i = 0; i < 5; i++)
		{
			line.SetActive(!line.activeSelf);
			if (!Shared.options.epilepsyMode) white.SetActive(!white.activeSelf);

			var color = whiteSprite.color;
			color.a = 1;
			// Alpha drops by 4 per second, so each of the five passes lasts about 0.25 s, or about
			// 1.25 s per blink.
			while (color.a > 0)
			{
				whiteSprite.color = color;
				color.a -= Time.deltaTime * 4;
				yield return null;
			}
		}

		line.SetActive(true);
		white.SetActive(false);
	}
}
