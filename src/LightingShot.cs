/*
 * Draws a short-lived bolt between two points: each Show clones the hidden template, stretches it
 * across the segment, fades it out and destroys the clone.
 */
using System.Collections;
using UnityEngine;

public class LightingShot : MonoBehaviour
{
	public static LightingShot I;

	public GameObject lightingSource;

	void Awake()
	{
		I = this;
		lightingSource.SetActive(false);
	}

	//////////////////////////////////////////////////////////////////////////

	public void Show(Vector3 from, Vector3 to)
	{
		StartCoroutine(ShowCoroutine(from, to));
	}	

	IEnumerator ShowCoroutine(Vector3 from, Vector3 to)
	{
		var go = lightingSource.CloneNoParent();
		go.SetActive(true);
		go.transform.position = (from + to) / 2;
		go.transform.LookAt(to);
		go.transform.rotation *= Quaternion.AngleAxis(90, Vector3.up) * Quaternion.AngleAxis(90, Vector3.forward);
		// Scale equals the distance, so from (0,0,0) to (4,0,0) gives a clone centred at (2,0,0)
		// with scale 4.
		go.transform.localScale = Vector3.one * (from - to).magnitude;

		var lighting = go.GetComponent<SpriteRenderer>();

		yield return Util.FadeIn(4, a =>
		{
			lighting.SetAlpha(1 - a);
		});

		Destroy(go);
	}
}
