/*
 * Menu that, once faded in, waits one frame and loads the scene named by sceneName, which defaults
 * to "Game".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OpenSceneMenu : UIMenu
{
  public string sceneName = "Game";
  public static OpenSceneMenu I;

  public override void OnInit()
  {
    I = this;
    gameObject.SetActive(false);
  }

  public override IEnumerator FadeIn()
  {
    yield return null;
    Loading.Load(sceneName);
  }
}
