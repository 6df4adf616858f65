/*
 * Root UI controller. Awake stores the static instance and calls Init on every UIInitDisabled
 * child, inactive ones included, so their static handles exist before Start runs. Start is a
 * coroutine that loads analytics and shared data, creates each menu, runs and then destroys the
 * preloader, and shows the epilepsy warning. It then opens the main menu on first launch, or the
 * online or planets menu on a level restart. Coin counts are read and changed through Shared.data
 * and saved after each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    public static UI I;
    public static MonoBehaviour singleWindow;

    public UIData _data;

    public UIPreload preloader;

    public UIElement bottomTri1;
    public UIElement bottomTri2;

    /// <summary>
    /// Registers the caller when no window is set and returns false. It also returns false when the
    /// caller is the registered window or that window is inactive. Only an active, different
    /// registered window gives true. The registered window is not replaced in the inactive case: if
    /// A is registered and B asks, the result is true while A is active and false once A is hidden,
    /// but singleWindow stays A.
    /// </summary>
    public static bool IsAnotherSingleWindowOpened(MonoBehaviour thisWindow)
    {
        if (singleWindow == null)
        {
            singleWindow = thisWindow;
            return false;
        }

        if (singleWindow == thisWindow) return false;
        if(!singleWindow.gameObject.activeSelf) return false;
        return true;
    }

    public static UIData data
    {
        // Valid only after Awake has set I.
        get { return I._data; }
    }

    public static int userCoins
    {
        get 
        {
            return Shared.data.coins;
        }
    }

    public static void OnCoinsPurchased(int count)
    {
        Shared.data.coins += count;
        Shared.Save();
    }

    public static void OnCoinsSpent(int count)
    {
        Shared.data.coins -= count;
        Shared.Save();
    }

    void Awake()
    {
        I = this;

        // The true argument includes inactive children; windows such as TermsWindow deactivate
        // themselves inside OnInit.
        UIInitDisabled[] comps = GetComponentsInChildren<UIInitDisabled>(true);

        foreach (var x in comps)
        {
            x.Init();
        }
    }

    private IEnumerator Start()
    {
        BuildConsole.Create(true);

        // Hide logo image in preloader
        if (!Loading.firstPass)
        {
            MainMenu.I.logo.gameObject.SetActive(false);
        }

        yield return null; // ensure static instance
        
        // Init Analytics
        GoogleAnalytics.Init();

        // Load SharedData
        Shared.Load();

        // Create menus/windows       
        MainMenu.I.Create();
        OnlineMenu.I.Create();
        PlanetsMenu.I.Create();
        ShipsMenu.I.Create();
        AchivementsMenu.I.Create();
        OptionsMenu.I.Create();
        ShopMenu.I.Create();

        yield return null;

        // Each yield return null waits one frame, so the preloader object is destroyed three
        // frames after Execute.
        preloader.Execute();
        
        yield return null;
        yield return null;
        yield return null;
        Util.Destroy(preloader.gameObject);

        // Open first menu (online or planets)
        yield return null;

        // Show epilepsy warning
        EpilepsyWarningWindow.I.Show();

        // On application start:
        if (Loading.firstPass)
        {
            // show main menu
            MainMenu.I.animateLogo = false;
            MainMenu.I.Show();
        }
        else // On level restart
        {
            // depend on mode (online or campaign), open right menu
            if (Game.useOnlineMode == 1) OnlineMenu.I.Show();
            else PlanetsMenu.I.Show();

            // play "logo goes top and then shake" animation
            MainMenu.I.animateLogo = true;

            // hide "press!" word from main menu button
            UIMenuController.OpenNotFromMainMenuHack();

            // Try show Mega deal!
            MegaDeal.I.TryShow();

            // Like window
            LikeWindow.I.Show();
        }

        // Cleared at the end so a later load of this scene, a level restart, takes the else branch
        // and hides the preloader logo.
        Loading.firstPass = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // At the root menu Escape asks to quit; anywhere else it steps back one menu.
            if (UIMenuController.I.isRoot) QuitWindow.I.Show();
            else UIMenuController.Back();
        }

        // Test gad
        if(Input.GetKeyDown(KeyCode.F1))
        {
			GoogleMobileAd.Init ();
			GoogleMobileAd.AddTestDevice(SystemInfo.deviceUniqueIdentifier);

			GoogleMobileAdBanner banner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
			banner.OnLoadedAction = (GoogleMobileAdBanner b) => {
				print("banner loaded!");
			};

			banner.OnFailedLoadingAction += (GoogleMobileAdBanner b) => {
				print("failed to load banner");
			};
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            MegaDeal.I.Show();
        }
    }
}
