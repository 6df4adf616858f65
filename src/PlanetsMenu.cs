/*
 * Offline planet picker. Create opens the slider at the saved world, built from UI.data.planets.
 * Refresh updates every planet cell and calls ShareWindow.I.Show before each fade-in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlanetsMenu : UIMenuSlider
{
  public static PlanetsMenu I;

  public override void OnInit()
  {
    I = this;
    gameObject.SetActive(false);
  }

  public override void Create()
  {
    // Set before InitAsHSlider builds the planet cells.
    UIHSPlanet.initAsOnlineMode = false;
    currentItem = Shared.data.selectedWorldId;
    InitAsHSlider(UI.data.planets);
  }

  public override void BeginFadeIn()
  {
    GoogleAnalytics.I.LogScreen("Offline Menu");
    GoogleAnalytics.I.DispatchHits();
    Refresh();
    base.BeginFadeIn();
  }

  public override void Refresh()
  {
    foreach (var item in slider.items)
    {
      item.planet.Refresh();
    }
    ShareWindow.I.Show();
  }

}
