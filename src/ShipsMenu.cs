/*
 * Ship picker. Create opens the slider at the saved ship, built from UI.data.ships. Refresh reruns
 * each ship cell's UpdateState before every fade-in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShipsMenu : UIMenuSlider
{
  public static ShipsMenu I;

  public override void OnInit()
  {
    I = this;
    gameObject.SetActive(false);
  }

  public override void Create()
  {
    currentItem = Shared.data.selectedShipId;
    InitAsHSlider(UI.data.ships);
  }

  public override void BeginFadeIn()
  {
    GoogleAnalytics.I.LogScreen("Ships Menu");
    GoogleAnalytics.I.DispatchHits();
    Refresh();
    base.BeginFadeIn();
  }

  public override void Refresh()
  {
    foreach (var item in slider.items)
    {
      item.ship.UpdateState();
    }
  }
}
