using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app store: started once with the coin packs and both megadeal products; a paid purchase
/// adds the item's coins, and the megadeal is marked bought.
/// </summary>
public class Shop : MonoBehaviour, IStoreListener
{
	public static Shop I;

	IStoreController controller;
	bool started;

	void Awake()
	{
		I = this;
	}

	static IEnumerable<UIShopItemData> Items()
	{
		return UI.data.shop.Concat(new[] { UI.data.megadeal, UI.data.megadealNotDiscounted });
	}

	/// <summary>
	/// Ends when the store answers; a failed start is tried again on the next call.
	/// </summary>
	public IEnumerator Init()
	{
		if (!started)
		{
			started = true;
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (var x in Items())
				if (!x.isCheat && !x.isVideo) builder.AddProduct(x.id, ProductType.Consumable);
			UnityPurchasing.Initialize(this, builder);
		}
		while (started && controller == null) yield return null;
	}

	public bool Ready()
	{
		return controller != null;
	}

	public Product GetProduct(string id)
	{
		return Ready() ? controller.products.WithID(id) : null;
	}

	public void BuyProductID(string id)
	{
		if (Ready()) controller.InitiatePurchase(id);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		print("Store init failed: " + error);
		started = false;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		var item = Items().FirstOrDefault(x => x.id == e.purchasedProduct.definition.id);
		if (item != null)
		{
			if (item == UI.data.megadeal) Shared.data.megadealPurchased = true;
			// Saves the flag too.
			UI.OnCoinsPurchased(item.coins);
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		print("Purchase failed: " + product.definition.id + " " + reason);
	}
}
