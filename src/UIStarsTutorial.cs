using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the world's three star scores for a moment before the countdown.
/// </summary>
public class UIStarsTutorial : UIInitDisabled
{
	public static UIStarsTutorial I;

	public UIElement element;
	public Text star1Text;
	public Text star2Text;
	public Text star3Text;
	public float showTime = 2;

	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}

	public IEnumerator Show()
	{
		var c = Game.I.worldConsts;
		star1Text.text = c.star1Score.ToString();
		star2Text.text = c.star2Score.ToString();
		star3Text.text = c.star3Score.ToString();
		gameObject.SetActive(true);
		var p = new UIElement.Params { time = 0.5f, alpha = 0, scale = 1 };
		element.FadeIn(p);
		yield return new WaitForSeconds(showTime);
		element.FadeOut(p);
		while (element.isAnimating) yield return null;
		gameObject.SetActive(false);
	}
}
