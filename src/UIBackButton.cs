/*
 * Button handler that plays the click sound and steps back one menu.
 */
using UnityEngine;

public class UIBackButton : MonoBehaviour
{
    public void OnClick()
    {
        SoundPlayHelper.Play(SoundData.I.click);
        UIMenuController.Back();
    }
}
