/*
 * Fills one slider cell from a ScriptableObject. Init hands the data to the planet, ship and
 * shop-item setters in turn. Only the setter of the matching type acts, because the as-casts give
 * null for the others.
 */
using UnityEngine;
using SocialPlatforms;
using UnityEngine.UI;

public class HSItem : MonoBehaviour
{
  public UIHSPlanet planet;
  public UIHSShip ship;
  public UIHSShopItem shopItem;
  /// <summary>
  /// Data that is none of the three types leaves the cell untouched.
  /// </summary>
  public void Init(ScriptableObject data)
  {
    InitAsPlanet(data as UIPlanetData);
    InitAsShip(data as UIShipData);
    InitAsShopItem(data as UIShopItemData);
  }

  private void InitAsPlanet(UIPlanetData data)
  {
    if (data != null)
    {
      planet.Init(data);
    }
  }

  private void InitAsShip(UIShipData data)
  {
    if (data != null)
    {
      ship.data = data;
      ship.shipName.text = data.shipName;
      ship.costText.text = data.cost.ToString();
  
      ship.lockedText.text = data.lockedText;
      ship.InitHearts();
      ship.UpdateState();
      
    }
  }

  private void InitAsShopItem(UIShopItemData data)
  {
    if (data != null)
    {
      shopItem.data = data;
      shopItem.UpdateState();
      // The same price text feeds both labels. A discount above 0 shows the discounted-price label
      // and the "SAVE n%" badge instead of the plain price.
      shopItem.cost.text = "$" + data.cost.ToString() + " USD";
      shopItem.costDiscount.text = shopItem.cost.text;
      shopItem.discount.text = "SAVE " + data.discount.ToString() + "%";
      bool isDiscount = data.discount > 0;
      shopItem.cost.gameObject.SetActive(!isDiscount);
      shopItem.costDiscount.gameObject.SetActive(isDiscount);
      shopItem.discount.gameObject.SetActive(isDiscount);
      // Amounts above 1000 go through Util.Format_k; exactly 1000 prints in full.
      shopItem.coins.text = data.coins > 1000 ? Util.Format_k(data.coins) : data.coins.ToString();
      // isVideo chooses between the coin view and the video view.
      shopItem.coinsRoot.SetActive(!data.isVideo);
      shopItem.videoRoot.SetActive(data.isVideo);
      if (data.coinsPrefab)
      {
        Util.CreateChild(shopItem.coinsVisualRoot, data.coinsPrefab);
      }
    }
  }


}
