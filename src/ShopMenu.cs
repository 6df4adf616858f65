using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopMenu : UIMenuSlider
{
    public static ShopMenu I;

    public void TryShow()
    {
        // Check internet
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MessageWindow.ShowNoInternetConnection();
            return;
        }

        Show();
    }
    public override void OnInit()
    {
        I = this;
    }

    public override void Create()
    {
        InitAsHSlider(UI.data.shop);
    }

    public override bool PrepareItem(ScriptableObject data)
    {
        UIShopItemData itemData = data as UIShopItemData;

        // Returning false keeps the item out of the slider, so hidden shop entries are never built
        // as slider items.
        return !itemData.hideInShopList;
    }

    public override void BeginFadeIn()
    {
        GoogleAnalytics.I.LogScreen("Shop Menu");
        GoogleAnalytics.I.DispatchHits();
        
        base.BeginFadeIn();
    }

    public override IEnumerator FadeIn()
    {
        // wait for Shop.Init()
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            UILoadingSpinner.I.gameObject.SetActive(true);
            yield return StartCoroutine(UILoadingSpinner.I.FadeIn());
            
            yield return Shop.I.Init();   // await action complete - queries iap codes and gets prices
            
            // Update all item prices after Shop initialization
            foreach (HSItem item in slider.items)
            {
                item.shopItem.RefreshPrice();
            }

            yield return StartCoroutine(UILoadingSpinner.I.FadeOut());
            UILoadingSpinner.I.gameObject.SetActive(false);
        }

        yield return BaseFadeIn();
    }

    /// <summary>
    /// Wraps base.FadeIn in a plain method so the iterator above can yield the base sequence.
    /// </summary>
    private IEnumerator BaseFadeIn()
    {
        return base.FadeIn();
    }
}
