using UnityEngine;

public class InGameVideoButton : MonoBehaviour
{
	public GameObject contentContainer;
	public UnityEngine.UI.Button button;

#if UNITY_ADS
	void Start()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable || Game.I.onlineMode)
		{
			Destroy(gameObject);
		}
	}
	public void OnClick()
	{
		if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
		{
			var options = new UnityEngine.Advertisements.ShowOptions();
			options.resultCallback = VideoShowResult;
			UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
			PauseWindow.I.Show();
		}
	}

	void Update()
	{
		var videoReady = UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo");
		button.enabled = videoReady;
		contentContainer.SetActive(videoReady);
	}

	void VideoShowResult(UnityEngine.Advertisements.ShowResult result)
	{
		print("ADS result: " + result);
		switch (result)
		{
		case UnityEngine.Advertisements.ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			Game.I.lifes++;
			PauseWindow.I.OnContinueClicked();
			break;
		case UnityEngine.Advertisements.ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case UnityEngine.Advertisements.ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
		Destroy(gameObject);
	}
#endif
}
