/*
 * Shows a quit-confirmation window: Show calls Shared.Save, then fades the window and its
 * background in, and a coroutine keeps it open until a close or OK click clears the opened flag,
 * then fades both out and deactivates it. Repeated Show calls while open do nothing, and OK also
 * asks the application to quit.
 */
using System.Collections;
using UnityEngine;

public class QuitWindow : UIInitDisabled
{
	public static QuitWindow I;
	
	bool opened;
	/// <summary>
	/// Both parameter sets are rebuilt on each Show and reused for the fade out.
	/// </summary>
	UIElement.Params hideShowAnimation, bgAnimation;
	
	public UIElement selfAnim, bgAnim;
	
	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}
	
	public void Show()
	{
		if(opened) return;
		Shared.Save();
		opened = true;
		hideShowAnimation = new UIElement.Params{ time = 0.5f, alpha = 1, scale = 1, shiftY = -800, curve = UI.data.mainMenuButtonShowCurve};
		bgAnimation = new UIElement.Params{ time = 0.5f, alpha = 0, scale = 1};
		gameObject.SetActive(true);
		// A previous opening still closing is stopped, so it cannot deactivate this one.
		StopAllCoroutines();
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
	
	public void OnCloseClick()
	{
		opened = false;
	}

	public void OnOkClick()
	{
		opened = false;
		Application.Quit();
	}
}
