/*
 * Main menu screen. OnInit routes every button to OnAnyButtonClick, which plays a click and opens
 * the matching menu. FadeIn and FadeOut stagger the logo and the buttons.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : UIMenu
{
  public static MainMenu I;

  public UIElement logo;
  public UIElement onlineButton;
  public UIElement planetsButton;
  public UIElement achivementsButton;
  public UIElement shopButton;
  public UIElement optionsButton;
  public UIElement copyrightText;
  /// <summary>
  /// When false, the next FadeIn skips the logo animation once; FadeIn then sets it back to true.
  /// </summary>
  public bool animateLogo = true;

  public override void OnInit()
  {
    I = this;
    gameObject.SetActive(false);
    onlineButton.OnClickCallback(OnAnyButtonClick);
    planetsButton.OnClickCallback(OnAnyButtonClick);
    achivementsButton.OnClickCallback(OnAnyButtonClick);
    shopButton.OnClickCallback(OnAnyButtonClick);
    optionsButton.OnClickCallback(OnAnyButtonClick);
    
  }

  void OnAnyButtonClick(UIElement button)
  {
    SoundPlayHelper.Play(SoundData.I.click);
    if (button == onlineButton)
    {
      OnlineMenu.I.Show();
    }
    else if (button == planetsButton)
    {
      PlanetsMenu.I.Show();
    }
    else if (button == shopButton)
    {
      ShopMenu.I.TryShow();
    }
    else if (button == achivementsButton)
    {
      AchivementsMenu.I.Show();
    }
    else if (button == optionsButton)
    {
      OptionsMenu.I.Show();
    }
    else
    {
      // Any unmatched button shows this menu again.
      MainMenu.I.Show();
      
    }
  }

  public override IEnumerator FadeIn()
  {
    GoogleAnalytics.I.LogScreen("Main Menu");
    GoogleAnalytics.I.DispatchHits();
    UIElement.Params p = new UIElement.Params();
    p.time = 0.5f;
    p.delay = 0f;
    p.shiftX = 0;
    p.shiftY = 0;
    // The logo scales in from 0 at full alpha.
    p.scale = 0;
    p.alpha = 1;
    logo.gameObject.SetActive(true);
    if(animateLogo)
      logo.FadeIn(p);
    animateLogo = true;
    p.delay = 0;
    p.shiftY = -600f;
    p.scale = 1f;
    p.curve = UI.data.mainMenuButtonShowCurve;
    planetsButton.FadeIn(p);
    p.delay += 0.2f;
    onlineButton.FadeIn(p);
    p.delay += 0.2f;
    achivementsButton.FadeIn(p);
    p.delay += 0.2f;
    shopButton.FadeIn(p);
    p.delay += 0.2f;
    p.curve = null;
    p.delay += 0.2f;
    p.shiftY = 0;
    p.alpha = 0;
    optionsButton.FadeIn(p);
    copyrightText.FadeIn(p);

    // Returns after one frame without waiting for the animations.
    yield return null;
  }

  public override IEnumerator FadeOut()
  {
    UIElement.Params p = new UIElement.Params();
    p.time = 0.2f;
    p.delay = 0f;
    p.shiftX = 0;
    p.shiftY = 0;
    p.scale = 0;
    p.alpha = 1;
    logo.FadeOut(p);
    p.scale = 1f;
    p.alpha = 0;
    optionsButton.FadeOut(p);
    copyrightText.FadeOut(p);
 

    p.time = 0.5f;
    p.alpha = 1;
    p.shiftY = -600f;
    p.curve = UI.data.mainMenuButtonShowCurve;
    // Buttons leave in reverse order at 0.1 s steps: shop, achievements, online, planets.
    shopButton.FadeOut(p);
    p.delay += 0.1f;
    achivementsButton.FadeOut(p);
    p.delay += 0.1f;
    onlineButton.FadeOut(p);
    p.delay += 0.1f;
    planetsButton.FadeOut(p);

    p.delay += 0.1f;
    p.curve = null;
    UIElement[] elems = GetComponentsInChildren<UIElement>();
    // Waits for every child animation plus the logo.
    while (UIElement.IsAnyAnimating(elems) || logo.isAnimating)
      yield return null;

  
  }
}
