/*
 * Pause window. It syncs its toggles to the saved options, slides in over a tinted background, and
 * waits for Continue or Menu. It then slides out and either unpauses or loads the menu scene. Each
 * toggle callback writes its option and saves at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseWindow : UIInitDisabled
{
	public static PauseWindow I;
	bool continueClicked;
	bool menuClicked;
	/// <summary>
	/// Cleared while Show sets the toggles, so the change callbacks triggered by those writes do
	/// not save the options back.
	/// </summary>
	bool isUserChange = true;
	/// <summary>
	/// Makes ShowCoroutine exit early, so a second Show while the window is open starts no second
	/// animation loop.
	/// </summary>
	bool opened;
	public UIElement windowAnim;
	public AnimationCurve moveCurve;
	public UIElement backgroundTint;
	public Toggle soundToggle;
	public Toggle musicToggle;
	public Toggle arrowsToggle;
	public Toggle epilepsyToggle;
	public Toggle[] controlsToggles;


	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}


	public void Show()
	{
		isUserChange = false;
		soundToggle.isOn = Shared.options.enableSound;
		musicToggle.isOn = Shared.options.enableMusic;
		arrowsToggle.isOn = Shared.options.showGameplayArrows;
		epilepsyToggle.isOn = Shared.options.epilepsyMode;
		for (int i = 0; i < controlsToggles.Length; ++i)
			controlsToggles[i].isOn = Shared.options.controlsType == i;
		isUserChange = true;

		gameObject.SetActive(true);

		StartCoroutine(ShowCoroutine());
	}


	public System.Collections.IEnumerator ShowCoroutine()
	{
		if (opened)
			yield break;

		opened = true;

		continueClicked = false;
		menuClicked = false;

		// The window uses a vertical shift of -800 on moveCurve. The tint uses the same timing and
		// delay but has no curve or shift and an alpha of 0.
		UIElement.Params p = new UIElement.Params() { time = .5f, delay = 0f, alpha = 1f, scale = 1f, shiftX = 0f, shiftY = -800f, curve = moveCurve };
		UIElement.Params bp = p;
		bp.curve = null;
		bp.alpha = 0f;
		bp.shiftY = 0f;
		windowAnim.FadeIn(p);
		backgroundTint.FadeIn(bp);

		while (windowAnim.isAnimating || backgroundTint.isAnimating)
			yield return null;

		// Fade-out waits for a button flag. The flags were reset above, so a click from an earlier
		// opening does not count.
		while (!continueClicked && !menuClicked)
			yield return null;

		windowAnim.FadeOut(p);
		backgroundTint.FadeOut(bp);
		
		while (windowAnim.isAnimating || backgroundTint.isAnimating)
			yield return null;

		if (continueClicked)
			Game.I.OnUnpause();
		else if (menuClicked)
			Loading.Load("Menu");

		gameObject.SetActive(false);
		opened = false;
	}


	public void OnMenuClicked()
	{
		menuClicked = true;
	}


	public void OnContinueClicked()
	{
		continueClicked = true;
	}


	public void OnSoundToggleChanged()
	{
		if (isUserChange)
		{
			Shared.options.enableSound = soundToggle.isOn;
			Shared.SaveOptions();
		}
	}


	public void OnMusicToggleChanged()
	{
		if (isUserChange)
		{
			Shared.options.enableMusic = musicToggle.isOn;
			Shared.SaveOptions();
		}
	}


	public void OnArrowsToggleChanged()
	{
		if (isUserChange)
		{
			Shared.options.showGameplayArrows = arrowsToggle.isOn;
			Shared.SaveOptions();
		}
	}


	public void OnControlsToggleChaged()
	{
		if (isUserChange)
		{
			// The first toggle that is on sets controlsType to its index. If none is on, the type
			// is kept, but the options are still saved.
			for (var i=0; i< controlsToggles.Length; ++i)
            {
				if (controlsToggles[i].isOn)
				{
					Shared.options.controlsType = i;
					break;
				}
            }
			Shared.SaveOptions();
		}
	}


	public void OnEpilepsyToggleChanged()
	{
		if (isUserChange)
		{
			Shared.options.epilepsyMode = epilepsyToggle.isOn;
			Shared.SaveOptions();
		}
	}
}
