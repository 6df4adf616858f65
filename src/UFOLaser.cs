using System.Collections;
using UnityEngine;

/// <summary>
/// The saucer's beam, which burns for a short while once fired.
/// </summary>
public class UFOLaser : MonoBehaviour
{
	const float burnTime = 0.5f;

	/// <summary>
	/// Calls onHit every frame while the beam burns; the caller decides who it hits.
	/// </summary>
	public IEnumerator Fire(System.Action onHit)
	{
		float time = burnTime;
		while (time > 0)
		{
			onHit();
			time -= Time.deltaTime;
			yield return null;
		}
	}
}
