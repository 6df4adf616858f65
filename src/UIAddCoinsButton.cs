/*
 * Button handler that plays the click sound and asks the shop to open; the shop stays closed when
 * there is no internet.
 */
using UnityEngine;
using Prime31;

public class UIAddCoinsButton : MonoBehaviour 
{	
	public void OnClick()
	{
		SoundPlayHelper.Play(SoundData.I.click);
        ShopMenu.I.TryShow();
	}
}
