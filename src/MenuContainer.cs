/*
 * Calls Init on each active UIMenu below this object in Awake.
 */
using UnityEngine;
using SocialPlatforms;
using UnityEngine.UI;

public class MenuContainer : MonoBehaviour
{
  void Awake()
  {
    foreach (var menu in GetComponentsInChildren<UIMenu>())
      menu.Init();
  }
}
