/*
 * Shows a modal caption-and-text message that slides in over a fading background and stays until
 * its close button clears the opened flag, then slides out and deactivates. The static helpers
 * route fixed warnings through the single instance I.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MessageWindow : UIInitDisabled
{
	public static MessageWindow I;
	bool opened;
	UIElement.Params hideShowAnimation, bgAnimation;

	public UIElement selfAnim;
	public UIElement bgAnim;

	public Text captionLabel;
	public Text textLabel;

	//////////////////////////////////////////////////////////////////////////

	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}

	//////////////////////////////////////////////////////////////////////////

	public void Show(string caption, string text)
	{
		// Text is replaced even when a message is already open, so a second call just swaps the
		// labels on the visible window.
		captionLabel.text = caption;
		textLabel.text = text;

		if (opened) return;
		opened = true;

		hideShowAnimation = new UIElement.Params
		{
			time = 0.5f,
			alpha = 1,
			scale = 1,
			shiftY = -800,
			curve = UI.data.mainMenuButtonShowCurve
		};

		bgAnimation = new UIElement.Params
		{
			time = 0.5f,
			alpha = 0,
			scale = 1
		};

		gameObject.SetActive(true);
		// A previous message still closing is stopped, so it cannot deactivate this one.
		StopAllCoroutines();
		StartCoroutine(UpdateCoroutine());
	}

	IEnumerator UpdateCoroutine()
	{
		selfAnim.FadeIn(hideShowAnimation);
		bgAnim.FadeIn(bgAnimation);

		// A close click during the fade-in takes effect once the fade ends, because opened is only
		// checked afterwards.
		while (selfAnim.isAnimating || bgAnim.isAnimating)
		{
			yield return null;
		}

		// Polls opened each frame; OnCloseClick is what clears it.
		while (opened)
		{
			yield return null;
		}

		selfAnim.FadeOut(hideShowAnimation);
		bgAnim.FadeOut(bgAnimation);

		while (selfAnim.isAnimating || bgAnim.isAnimating)
		{
			yield return null;
		}

		gameObject.SetActive(false);
	}

	//////////////////////////////////////////////////////////////////////////

	public void OnCloseClick()
	{
		opened = false;
	}

	//////////////////////////////////////////////////////////////////////////

	public static void ShowNoInternetConnection()
	{
		I.Show("Warning", "No internet connection available");
	}

	public static void ShowNotAlowedShip()
	{
		I.Show("Warning", "Your ship cant fly in this world, please select alowed ship.");
	}
}
