/*
 * Shows the warning as a sliding panel over a fading background, waits until OK is clicked, then
 * animates both out and deactivates itself. The opened flag both blocks a second Show and holds
 * the coroutine in its wait, and OnOkClick clears it and saves the viewed option.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Warning shown at each menu start until the player has confirmed it once with OK.
/// </summary>
public class EpilepsyWarningWindow : UIInitDisabled
{
	public static EpilepsyWarningWindow I;

	bool opened;
	UIElement.Params hideShowAnimation, bgAnimation;

	public UIElement selfAnim, bgAnim;

	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		if (opened || Shared.options.epilepsyMessageViewed) return;
		opened = true;
		hideShowAnimation = new UIElement.Params{ time = 0.5f, alpha = 1, scale = 1, shiftY = -800, curve = UI.data.mainMenuButtonShowCurve};
		bgAnimation = new UIElement.Params{ time = 0.5f, alpha = 0, scale = 1};
		gameObject.SetActive(true);
		StartCoroutine(UpdateCoroutine());
	}

	IEnumerator UpdateCoroutine()
	{
		selfAnim.FadeIn(hideShowAnimation);
		bgAnim.FadeIn(bgAnimation);
		while(selfAnim.isAnimating || bgAnim.isAnimating) yield return null;
		while(opened) yield return null;
		selfAnim.FadeOut(hideShowAnimation);
		bgAnim.FadeOut(bgAnimation);
		while(selfAnim.isAnimating || bgAnim.isAnimating) yield return null;
		gameObject.SetActive(false);
	}

	public void OnOkClick()
	{
		opened = false;
		// A later Show returns at once, since it checks this option.
		Shared.options.epilepsyMessageViewed = true;
		Shared.SaveOptions();
	}
}
