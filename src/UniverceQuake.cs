using System.Collections;
using UnityEngine;

/// <summary>
/// Quakes that shake the view now and then. The side that runs the level times them and sends
/// them to the client through NetworkGame.
/// </summary>
public class UniverceQuake : MonoBehaviour
{
	public static UniverceQuake I;

	public bool active;
	/// <summary>
	/// Mean seconds between quakes; each wait is half to one and a half of it.
	/// </summary>
	public float interval = 30;
	public float duration = 5;

	void Awake()
	{
		I = this;
	}

	public void StartUpdate()
	{
		if (!Game.I.onlineMode || NetworkGame.isMaster)
			StartCoroutine(UpdateCoroutine());
	}

	IEnumerator UpdateCoroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(interval * 0.5f, interval * 1.5f));
			Begin();
			NetworkGame.UniverceQuakeMode(true);
			yield return new WaitForSeconds(duration);
			End();
			NetworkGame.UniverceQuakeMode(false);
		}
	}

	public void Begin()
	{
		active = true;
	}

	public void End()
	{
		active = false;
	}

	void Update()
	{
		if (active) GameCamera.I.Shake();
	}
}
