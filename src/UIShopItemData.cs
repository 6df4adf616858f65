using UnityEngine;

/// <summary>
/// One shop item: a coin pack sold by the store (id is its product id), the cheat pack or the daily
/// video.
/// </summary>
[CreateAssetMenu(fileName = "UIShopItemData", menuName = "Game/UIShopItemData")]
public class UIShopItemData : ScriptableObject
{
	public string id;
	/// <summary>
	/// Price in US dollars, shown until the store gives its own.
	/// </summary>
	public float cost;
	/// <summary>
	/// Percent saved; above 0 shows the discount labels.
	/// </summary>
	public int discount;
	public int coins;
	public GameObject coinsPrefab;
	public bool isVideo;
	/// <summary>
	/// Adds its coins at once, without the store.
	/// </summary>
	public bool isCheat;
	public bool hideInShopList;

	/// <summary>
	/// The store's price text when it has one, else the item's own cost.
	/// </summary>
	public string localizedPrice
	{
		get
		{
			var product = Shop.I.GetProduct(id);
			if (product != null && product.metadata != null && !string.IsNullOrEmpty(product.metadata.localizedPriceString))
				return product.metadata.localizedPriceString;
			return "$" + cost.ToString() + " USD";
		}
	}
}
