using System.Collections;
using UnityEngine;

/// <summary>
/// How to steer, shown before the countdown of each offline game until it has been seen once.
/// </summary>
public class UIControlsTutorial : UIInitDisabled
{
	public static UIControlsTutorial I;

	public UIElement element;
	/// <summary>
	/// One hint per controls type: buttons, tilt, swipe.
	/// </summary>
	public GameObject[] hints;
	public float showTime = 4;

	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}

	public IEnumerator Show()
	{
		if (Shared.data.controlsTutorialViewed) yield break;
		for (int i = 0; i < hints.Length; i++)
			hints[i].SetActive(i == Shared.options.controlsType);
		gameObject.SetActive(true);
		var p = new UIElement.Params { time = 0.5f, alpha = 0, scale = 1 };
		element.FadeIn(p);
		yield return new WaitForSeconds(showTime);
		Shared.data.controlsTutorialViewed = true;
		Shared.Save();
		element.FadeOut(p);
		while (element.isAnimating) yield return null;
		gameObject.SetActive(false);
	}
}
