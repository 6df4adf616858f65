/*
 * Offers a discounted coin pack in an animated popup and can start its purchase through Shop.
 * TryShow applies the gating rules; ShowCoroutine waits for the shop, fills the prices and
 * animates in. It then polls the closed and buyClicked flags that the button handlers set, and
 * finally animates out and deactivates itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class MegaDeal : UIInitDisabled
{
	public static MegaDeal I;

	public UIElement blackBG;
	public UIElement window;
	public UIElement icon;
	public UIElement infoPanel;
	public UIElement buyButton;
	public UIElement closeButton;

	public Image blackBGImage;
	public Text coinsText;
	public Text costText;
	public Text oldCostText;

	bool closed, buyClicked;

	//////////////////////////////////////////////////////////////////////////

	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}

	public void TryShow()
	{
		if (UI.IsAnotherSingleWindowOpened(this)) return;
		if (Shared.data.megadealPurchased) return;
		// Fewer than five games since the last offer keeps it hidden; showing resets the count, so
		// the next offer needs five more games.
		if (Shared.data.totalGamesPlayedForMegadeal < 5) return;

		Shared.data.totalGamesPlayedForMegadeal = 0;
		Show();
	}

	//////////////////////////////////////////////////////////////////////////

	public void Show()
	{
		// An active object means a show coroutine is already running, so a second call does
		// nothing.
		if (gameObject.activeSelf) return;

		closed = false;
		buyClicked = false;
		gameObject.SetActive(true);
		StartCoroutine(ShowCoroutine());
	}

	IEnumerator ShowCoroutine()
	{
		blackBGImage.enabled = false;
		window.gameObject.SetActive(false);

		// The popup stays hidden while the shop initialises; if the shop is not ready or the
		// product has no metadata, it just deactivates.
		yield return Shop.I.Init();

		if (!Shop.I.Ready())
		{
			gameObject.SetActive(false);
			yield break;
		}

		Product prod = Shop.I.GetProduct(UI.data.megadeal.id);
		Product notDiscontedProd = Shop.I.GetProduct(UI.data.megadealNotDiscounted.id);

		if (prod == null || prod.metadata == null)
		{
			gameObject.SetActive(false);
			yield break;
		}

		costText.text = prod.metadata.localizedPrice + " " + prod.metadata.isoCurrencyCode;
		oldCostText.text = notDiscontedProd.metadata.localizedPrice + " " + prod.metadata.isoCurrencyCode;
		coinsText.text = UI.data.megadeal.coins.FormatDots() + " coins";

		blackBGImage.enabled = true;
		window.gameObject.SetActive(true);

		var p = new UIElement.Params();
		p.time = 0.5f;
		p.alpha = 0;
		p.scale = 1;
		blackBG.FadeIn(p);

		p.shiftY -= 600;
		p.curve = UI.data.mainMenuButtonShowCurve;
		window.FadeIn(p);

		// The icon appears 0.2 s after the window, the info panel 0.1 s after the icon, then the
		// buy and close buttons together 0.1 s after that.
		p.delay += 0.2f;
		p.time = 0.1f;
		p.shiftY = 0;
		p.scale = 2;
		p.alpha = 0;
		p.curve = null;
		icon.FadeIn(p);

		p.delay += p.time;
		infoPanel.FadeIn(p);
		p.delay += p.time;
		buyButton.FadeIn(p);
		closeButton.FadeIn(p);

		while (true)
		{
			if (closed)
			{
				break;
			}

			if (buyClicked)
			{
				// After a buy request the popup closes whatever the purchase result, because the
				// loop breaks right after BuyProductID.
				yield return Shop.I.Init();
				if (Shop.I.Ready()) Shop.I.BuyProductID(UI.data.megadeal.id);
				break;
			}

			yield return null;
		}


		p.time = 0.5f;
        p.delay = 0;
		// shiftY is 0 here, so the window leaves with a -600 offset.
		p.shiftY -= 600;
		p.curve = UI.data.mainMenuButtonShowCurve;
		p.scale = 1;
		window.FadeOut(p);


		p.shiftY = 0;
		p.curve = null;
		p.alpha = 0;

		blackBG.FadeOut(p);

		// Deactivation waits only for the background fade, which uses the same 0.5 s time as the
		// window.
		while (blackBG.isAnimating)
		{
			yield return null;
		}

		gameObject.SetActive(false);
	}

	//////////////////////////////////////////////////////////////////////////

	public void OnCloseClick()
	{
		closed = true;
	}

	//////////////////////////////////////////////////////////////////////////

	public void OnBuyClick()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			MessageWindow.ShowNoInternetConnection();
			return;
		}

		buyClicked = true;
	}
}
