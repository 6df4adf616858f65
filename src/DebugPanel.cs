using UnityEngine;

/// <summary>
/// Developer panel: data reset, frame cap, ship mode, cheat, test ads and the mega deal.
/// </summary>
public class DebugPanel : UIInitDisabled
{
	public static DebugPanel I = null;
	public static int shipMode;

	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}

	public void OnDataResetClick()
	{
		Shared.Reset();
		Loading.firstPass = true;
		Loading.Load("Menu");
	}

	public void OnCloseClick()
	{
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void SetFPS(int fps)
	{
		// Sets the app-wide frame cap, then closes the panel.
		Application.targetFrameRate = fps;
		OnCloseClick();
	}

	public void SetShipMode(int mode)
	{
		// Static, so the value survives the scene reload below. DestroyOnShipMode objects compare
		// against it in the new scene.
		shipMode = mode;
		int sceneIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneIndex, UnityEngine.SceneManagement.LoadSceneMode.Single);
	}
	public void ShowBanner()
	{
		// Handlers of an earlier call are taken off first, so each call adds them once. The loaded
		// handler shows the rewarded video as soon as it arrives.
		GoogleMobileAd.Init ();
		RemoveHandlers();
		SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewardedVideoLoaded += OnInterstisialsLoaded;
		SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewardedVideoAdClosed += OnInterstisialsClosed;
		SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewardedVideoAdFailedToLoad+= OnFail;
		SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.LoadRewardedVideo();

	}

	// The controller outlives the scene, so a destroyed panel takes its handlers off.
	void OnDestroy()
	{
		RemoveHandlers();
	}

	void RemoveHandlers()
	{
		SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewardedVideoLoaded -= OnInterstisialsLoaded;
		SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewardedVideoAdClosed -= OnInterstisialsClosed;
		SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewardedVideoAdFailedToLoad -= OnFail;
	}

	void OnFail(int code)
	{
		print ("fail load: " + code);
	}
	
	void OnInterstisialsLoaded()
	{
		print ("loaded");
		SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.ShowRewardedVideo();
	}
	
	void OnInterstisialsFailed()
	{
		print ("failed load");
	}
	
	void OnInterstisialsOpen()
	{
		print ("opened");
	}
	
	void OnInterstisialsClosed()
	{
		print ("closed");
	}

	public void Cheat()
	{
		Shared.Cheat();
		Loading.Load("Menu");
	}

	public void ShowMegadeal()
	{
		MegaDeal.I.Show();
	}
}
