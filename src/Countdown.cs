/*
 * Plays the start countdown. Execute shows the object and starts a coroutine that waits one
 * second, then fades each element in and out in turn with a sound, and finally destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class Countdown : UIInitDisabled
{
	public static Countdown I;

	public UIElement [] elements;
	public UIElement start;
	/// <summary>
	/// Turns false once the start element has faded in, one second before it fades out.
	/// </summary>
	public bool animating = true;

	void Awake()
	{
		I = this;
		gameObject.SetActive(false);
		animating = false;
	}

	public void Execute()
	{
		animating = true;
		gameObject.SetActive(true);
		StartCoroutine(ExecuteCoroutine());
	}

	public IEnumerator ExecuteCoroutine()
	{
		// With no elements, the coroutine ends at once and leaves animating true and the object
		// alive.
		if (elements.Length == 0)
			yield break;
		UIElement.Params p = new UIElement.Params()
		{
			time = 0.2f,
			alpha = 0f,
			scale = 0f
		};

		UIElement.Params hp = new UIElement.Params()
		{
			time = 0.2f,
			alpha = 0f,
			scale = 1f
		};
		
		foreach(UIElement e in elements)
		{
			e.gameObject.SetActive(false);
		}
		
		yield return new WaitForSeconds(1);
		foreach(UIElement e in elements)
		{
			e.gameObject.SetActive(true);
			e.FadeIn(p);
			while (e.isAnimating)
			{
				yield return null;
			}

			if (e == start)
			{
				animating = false;
				SoundPlayHelper.Play(SoundData.I.coundownStart);
				yield return new WaitForSeconds(1);
			} else
			{
				// A digit holds for half a second, while the start element holds for one second.
				SoundPlayHelper.Play(SoundData.I.coundownDigits);
				yield return new WaitForSeconds(0.5f);
			}
			e.FadeOut(hp);
			while (e.isAnimating)
			{
				yield return null;
			}

			e.gameObject.SetActive(false);
		}

		Destroy(gameObject);
	}
}
