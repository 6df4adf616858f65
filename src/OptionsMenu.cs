/*
 * Settings screen bound to Shared.options. Refresh copies the stored values into the toggles, and
 * each click handler writes one value back and saves. isUserChange is cleared during Refresh so
 * that setting isOn there writes nothing back. Touch and tilt act as an opposite pair mapped to
 * controlsType.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : UIMenu
{
  public static OptionsMenu I;

  public Toggle soundsToggle;
  public Toggle musicToggle;
  public Toggle arrowsToggle;
  public Toggle touchToggle;
  public Toggle tiltToggle;
  public Toggle epilepsyToggle;

  public UIElement labelAnim;
  public UIElement soundsAnim;
  public UIElement musicAnim;
  public UIElement arrowsAnim;
  public UIElement controlsAnim;
  public UIElement epilepsyAnim;


  public UIElement termsButtonAnim;
  public UIElement privacyButtonAnim;

  public UIElement backButtonAnim;
  /// <summary>
  /// False only inside Refresh, while code rather than the user sets the toggles.
  /// </summary>
  bool isUserChange = true;

  public override void OnInit()
  {
    I = this;
    gameObject.SetActive(false);
    Refresh();
  }

  public void Refresh()
  {
    isUserChange = false;
    soundsToggle.isOn = Shared.options.enableSound;
    musicToggle.isOn = Shared.options.enableMusic;
    arrowsToggle.isOn = Shared.options.showGameplayArrows;
    // controlsType 0 means touch; any other stored value shows tilt.
    touchToggle.isOn = Shared.options.controlsType == 0;
    tiltToggle.isOn = touchToggle.isOn ? false : true;
    epilepsyToggle.isOn = Shared.options.epilepsyMode;
    isUserChange = true;
  }

  public void OnSoundsToggleClick()
  {
    if (isUserChange)
    {
      Shared.options.enableSound = soundsToggle.isOn;
      Shared.SaveOptions();
    }
  }
  public void OnMusitToggleClick()
  {
    if (isUserChange)
    {
      Shared.options.enableMusic = musicToggle.isOn;
      Shared.SaveOptions();
    }
  }

  public void OnArrowsToggleClick()
  {
    if (isUserChange)
    {
      Shared.options.showGameplayArrows = arrowsToggle.isOn;
      Shared.SaveOptions();
    }
  }

  public void OnControlsToggleClick(Toggle toggle)
  {
    if (isUserChange)
    {
      // Keeps exactly one of the pair on: changing touch sets tilt to its opposite, and changing
      // tilt sets touch to its opposite.
      if (toggle == touchToggle)
      {
        tiltToggle.isOn = touchToggle.isOn ? false : true;
      }
      else
      {
        touchToggle.isOn = tiltToggle.isOn ? false : true;
      }
      // Tilt on stores 1, otherwise 0.
      Shared.options.controlsType = tiltToggle.isOn ? 1 : 0;
      Shared.SaveOptions();
    }
  }
  
  public void OnEpilepsyToggleClick()
  {
    if(isUserChange)
    {
      Shared.options.epilepsyMode = epilepsyToggle.isOn;
      Shared.SaveOptions();
    }
  }
  public void OnTermsClick()
  {
    // The flag passed to TermsWindow.Show is the only difference between the terms and privacy
    // buttons.
    TermsWindow.I.Show(true);
  }
  public void OnPrivacyClick()
  {
    TermsWindow.I.Show(false);
  }
  public override void BeginFadeIn()
  {
    GoogleAnalytics.I.LogScreen("Options Menu");
    GoogleAnalytics.I.DispatchHits();
    base.BeginFadeIn();
  }

  public override IEnumerator FadeIn()
  {
    // The upper panel appears with this menu and is waited on below.
    UpperPanel.Show(this);
    UIElement.Params p = new UIElement.Params();
    p.time = 0.5f;
    p.delay = 0f;
    p.alpha = 0f;
    p.scale = 1f;
    p.shiftX = 0f;
    p.shiftY = 0f;
    p.curve = null;
    labelAnim.FadeIn(p);
    backButtonAnim.FadeIn(p);

    // Items rise from 600 below at full alpha, 0.1 s apart: sounds, music, epilepsy, terms,
    // privacy.
    p.alpha = 1;
    p.shiftY = -600f;

    p.curve = UI.data.mainMenuButtonShowCurve;


    soundsAnim.FadeIn(p);
    p.delay += 0.1f;
    musicAnim.FadeIn(p);
    p.delay += 0.1f;
    epilepsyAnim.FadeIn(p);
    p.delay += 0.1f;
    termsButtonAnim.FadeIn(p);
    p.delay += 0.1f;
    privacyButtonAnim.FadeIn(p);
    UIElement[] elems = GetComponentsInChildren<UIElement>();

    while (UIElement.IsAnyAnimating(elems) || UpperPanel.I.element.isAnimating)
      yield return null;
  }

  public override IEnumerator FadeOut()
  {
    UpperPanel.Hide();
    UIElement.Params p = new UIElement.Params();
    p.time = 0.5f;
    p.delay = 0f;
    p.alpha = 0f;
    p.scale = 1f;
    p.shiftX = 0f;
    p.shiftY = 0f;
    p.curve = null;
    labelAnim.FadeOut(p);
    backButtonAnim.FadeOut(p);

    p.alpha = 1;
    p.shiftY = -600f;
    p.curve = UI.data.mainMenuButtonShowCurve;
   
    // Same stagger as FadeIn, in reverse order.
    privacyButtonAnim.FadeOut(p);
    p.delay += 0.1f;
    termsButtonAnim.FadeOut(p);
    p.delay += 0.1f;
    epilepsyAnim.FadeOut(p);
    p.delay += 0.1f;
    musicAnim.FadeOut(p);
    p.delay += 0.1f;
    soundsAnim.FadeOut(p);
    UIElement[] elems = GetComponentsInChildren<UIElement>();
    while (UIElement.IsAnyAnimating(elems) || UpperPanel.I.element.isAnimating)
      yield return null;
  }
}
