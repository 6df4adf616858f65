/*
 * Holds UI assets and per-item data set in the editor: a menu button curve, planet, ship, shop and
 * achievement entries, and play-button sprites.
 */
using UnityEngine;

public class UIData : ScriptableObject {
	public AnimationCurve mainMenuButtonShowCurve;
	public UIPlanetData[] planets;
	public UIPlanetData[] onlinePlanets;
	public UIShipData[] ships;
	public UIShopItemData[] shop;
	public UIShopItemData megadeal;
	public UIShopItemData megadealNotDiscounted;
	public UIAchivementData[] achivements;

	public Sprite planetsPlayButtonNormal;
	public Sprite planetsPlayButtonGray;
}
