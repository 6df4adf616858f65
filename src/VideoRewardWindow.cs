using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Offer on the last life of an offline game: a watched rewarded video gives one more life. Made
/// once per game; it closes by itself when the time runs out.
/// </summary>
public class VideoRewardWindow : UIInitDisabled
{
	public static VideoRewardWindow I;

	public UIElement windowAnim;
	public UIElement backgroundTint;
	public AnimationCurve moveCurve;
	public Text timerText;
	public float waitTime = 5;

	bool offered, closed, watching;

	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}

	public IEnumerator ShowCoroutine()
	{
		if (offered || Game.I.onlineMode || Application.internetReachability == NetworkReachability.NotReachable || !Advertisement.IsReady("rewardedVideo"))
			yield break;
		offered = true;
		closed = false;
		gameObject.SetActive(true);

		UIElement.Params p = new UIElement.Params() { time = .5f, alpha = 1f, scale = 1f, shiftY = -800f, curve = moveCurve };
		UIElement.Params bp = new UIElement.Params() { time = .5f, alpha = 0f, scale = 1f };
		windowAnim.FadeIn(p);
		backgroundTint.FadeIn(bp);

		// The clock stops while the video plays.
		float t = waitTime;
		while (!closed && t > 0)
		{
			if (!watching) t -= Time.unscaledDeltaTime;
			timerText.text = "" + (int)(t + 0.99f);
			yield return null;
		}

		windowAnim.FadeOut(p);
		backgroundTint.FadeOut(bp);
		while (windowAnim.isAnimating || backgroundTint.isAnimating)
			yield return null;
		gameObject.SetActive(false);
	}

	public void OnVideoClick()
	{
		if (watching || closed) return;
		watching = true;
		Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = VideoShowResult });
	}

	public void OnCloseClick()
	{
		closed = true;
	}

	void VideoShowResult(ShowResult result)
	{
		print("ADS result: " + result);
		watching = false;
		closed = true;
		if (result == ShowResult.Finished)
		{
			Game.I.lifes++;
			Shared.data.videoViewed++;
			Shared.Save();
		}
	}
}
