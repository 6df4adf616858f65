/*
 * Online-mode planet selector. It marks planets as online before building the slider and starts at
 * the saved online world. When opened, it refreshes the planets and the share window, and it fades
 * the wins counter in and out together with the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class OnlineMenu : UIMenuSlider
{
	public static OnlineMenu I;
	public UIElement winsPanel;
	public Text winsText;

	
	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}


	public override void Create()
	{
		// Set before InitAsHSlider so that the planets the slider creates are built in online
		// mode.
		UIHSPlanet.initAsOnlineMode = true;
		currentItem = Shared.data.selectedWorldOnlineId;
		InitAsHSlider(UI.data.onlinePlanets);
	}


	public override void BeginFadeIn()
	{
		GoogleAnalytics.I.LogScreen("Online Menu");
		GoogleAnalytics.I.DispatchHits();

		Refresh();

		base.BeginFadeIn();
	}


	public override void Refresh()
	{
		foreach (HSItem it in slider.items)
		{
			it.planet.Refresh();
		}

		ShareWindow.I.Show();
	}


	public override IEnumerator FadeIn()
	{
		winsText.text = "WINS: " + Util.FormatK(Shared.data.onlineWins);
		winsPanel.FadeIn(new UIElement.Params() { time = .5f, scale = 1f, alpha = 0f });
		return base.FadeIn();
	}


	public override IEnumerator FadeOut()
	{
		winsPanel.FadeOut(new UIElement.Params() { time = .5f, scale = 1f, alpha = 0f });
		return base.FadeOut();
	}
}
