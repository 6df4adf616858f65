/*
 * Rating prompt shown after enough games. Show passes a chain of gates, then UpdateCoroutine fades
 * the window in, waits until a button clears opened, and fades it out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LikeWindow : UIInitDisabled
{
  public static LikeWindow I;
  /// <summary>
  /// Static, so a close lasts for the rest of the run but not across restarts.
  /// </summary>
  public static bool skippedInThisSession=false;
  bool opened;
  UIElement.Params hideShowAnimation;
  UIElement.Params bgAnimation;
  public UIElement selfAnim;
  public UIElement bgAnim;
  public override void OnInit()
  {
    I = this;
    gameObject.SetActive(false);
  }
  
  public void Show()
  {
    if (UI.IsAnotherSingleWindowOpened(this))
      return;
    // From 10 games up, the counter is reset before the remaining checks, so even a blocked prompt
    // waits another 10 games. The reset is saved only if the window actually opens.
    if (Shared.data.totalGamesPlayedForLikeWindow < 10)
      return;
    Shared.data.totalGamesPlayedForLikeWindow =0;
    
   
    if (Shared.data.likeClicked)
      return;
    if (skippedInThisSession)
      return;
    if (Application.internetReachability == NetworkReachability.NotReachable)
      return;


    if (opened)
      return;

    Shared.Save();
    opened = true;

    hideShowAnimation = new UIElement.Params();
    hideShowAnimation.time = 0.5f;
    hideShowAnimation.alpha = 1;
    hideShowAnimation.scale = 1;
    hideShowAnimation.shiftY = -800;
    hideShowAnimation.curve = UI.data.mainMenuButtonShowCurve;

    bgAnimation = new UIElement.Params();
    bgAnimation.time = 0.5f;
    bgAnimation.alpha = 0;
    bgAnimation.scale = 1;

    gameObject.SetActive(true);
    StartCoroutine(UpdateCoroutine());
  }

  IEnumerator UpdateCoroutine()
  {

    selfAnim.FadeIn(hideShowAnimation);
    bgAnim.FadeIn(bgAnimation);
    while (selfAnim.isAnimating || bgAnim.isAnimating)
      yield return null;

    // Polls until OnCloseClick or OnOkClick clears opened.
    while (opened)
    {
      yield return null;
    }

    selfAnim.FadeOut(hideShowAnimation);
    bgAnim.FadeOut(bgAnimation);
    while (selfAnim.isAnimating || bgAnim.isAnimating)
      yield return null;
    gameObject.SetActive(false);
  }

  public void OnCloseClick()
  {
    opened = false;
    skippedInThisSession = true;
  }

  public void OnOkClick()
  {
    opened = false;
    // Stored so that Show returns early from now on, then the store page is opened.
    Shared.data.likeClicked = true;
    Shared.Save();
    Application.OpenURL("market://details?id=com.example.shooter");
  }
}
