/*
 * Shows one shop entry: a coin pack bought through the store, a direct coin grant when isCheat is
 * set, or a rewarded video. Videos are limited to one per calendar day by comparing today's date
 * string with the static lastViewDate. Because that field is static and only held in memory, every
 * instance shares it and it empties when the app restarts. Update keeps the video message in step
 * with ad readiness, and VideoShowResult grants coins only for a finished view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UIHSShopItem : MonoBehaviour {
	public UIShopItemData data;

	public GameObject coinsRoot;
	public GameObject videoRoot;
	public Text coins;
	public Text coinsLabel;
	public Text cost;
	public Text costDiscount;
	public Text discount;
	public Button viewVideoButton;
	public GameObject viewedRoot;
	public GameObject notViewedRoot;
    public Text videoMessage;
    public RectTransform coinsVisualRoot;

	public void RefreshPrice() {
		cost.text = data.localizedPrice;
		costDiscount.text = cost.text;
	}

	/// <summary>
	/// Empty means no video has been finished since launch.
	/// </summary>
	static string lastViewDate = string.Empty;

	/// <summary>
	/// Uses local time at day precision, so equal strings mean the same day.
	/// </summary>
	string DateNow() {
		return DateTime.Now.ToString("dd.MM.yyyy");
	}

	public void UpdateState() {
		if (data.isVideo) {
			var now = DateNow();
			var viewed = now == lastViewDate;
			viewedRoot.SetActive(viewed);
			notViewedRoot.SetActive(!viewed);
			viewVideoButton.interactable = !viewed;
		}
	}

	public void OnBuyClick() {

		if (data.isVideo) {			
			// If the ad is not ready, nothing happens here; only the text set in Update tells the
			// user.
			if (DateNow() != lastViewDate) {
				if (Advertisement.IsReady("rewardedVideo")) {
					var options = new ShowOptions { resultCallback = VideoShowResult };
					Advertisement.Show("rewardedVideo", options);
				}
			}
		} else {
			SoundPlayHelper.Play(SoundData.I.buy);
			//IAP
			if (!data.isCheat) {
				Shop.I.BuyProductID(data.id);
			//cheat
			} else {
				UI.OnCoinsPurchased(data.coins);
			}
		}
	}

    void Update() {
        if (data.isVideo && !viewedRoot.activeSelf) {
            if (Advertisement.IsReady("rewardedVideo")) {
                videoMessage.text = "Check out the video above, then click below";
            } else {
                videoMessage.text = "Video is loading...";
            }
        }
    }


	void VideoShowResult(ShowResult result) {
		print("ADS result: " + result);

		switch (result) {
			// Only a finished view records the date, locks the button, grants the coins and counts
			// the view; a skipped or failed ad grants nothing and leaves the button available.
			case ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				lastViewDate = DateNow();
				UpdateState();

				UI.OnCoinsPurchased(data.coins);

				SoundPlayHelper.Play(SoundData.I.buy);

				Shared.data.videoViewed++;
				GameAchievements.I.Show();
				
				print("video viewed: " + Shared.data.videoViewed);

				break;
			case ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}
	}


    /// <summary>
    /// Adds up the advance of each character in the coin text that the font can provide; characters
    /// it cannot provide count as zero.
    /// </summary>
    public void MakeCoinsCenterPos() {
        
        float width = 0;

        string text = coins.text;
        for (var i = 0; i < text.Length; i++) {
            CharacterInfo info;
            if (coins.font.GetCharacterInfo(text[i], out info)) {
                width += info.advance;
            }
        }
    }
}
