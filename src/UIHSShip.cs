/*
 * Shows one ship card inside a HorizontalSlider. Start puts the ship's render texture from
 * ShipsInMenu into the card, and InitHearts clones one heart image per life. UpdateState works out
 * whether the ship is purchased, locked or selected, then sets the containers, the black or white
 * tint and the buy button to match. OnPurchaseClick and OnSelectClick change the saved ship state,
 * redraw the card and start a flash. Selecting also redraws every other card in the slider, and
 * Update fades the flash out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHSShip : MonoBehaviour {
    public GameObject		freeContainer;
    public GameObject		selectedContainer;
    public GameObject		lockedContainer;
	public GameObject		selectContainer;
	public GameObject		purchaseContainer;

	public GameObject		infoFreeContainer;
	public GameObject		infoPurchaseContainer;

	public Button			purchaseButton;
	public GameObject		purchaseButtonTextActive;
	public GameObject		purchaseButtonTextInactive;

	// custom component
	public RectTransform	iconRoot;
	public UIShip			uiShip;
	public Text				shipName;
	public Text				costText;
    public Text lockedText;
	public Image			flash;
	public RawImage shipVisual;
    public GameObject heartSource;

	List<Image> hearts = new List<Image>();
	/// <summary>
	/// Not serialized, so it must be assigned from code before Start, InitHearts or UpdateState
	/// read it.
	/// </summary>
	[NonSerialized] public UIShipData data;

	void Start() {
		flash.gameObject.SetActive(false);
        shipVisual.texture = ShipsInMenu.I.GetBufferById(data.id);
	}

    /// <summary>
    /// Clones the template data.lifes times (for example, 3 lives gives 3 images) and then hides
    /// the template. Calling this again adds more hearts.
    /// </summary>
    public void InitHearts() {
        for (int i = 0; i < data.lifes; i++) {
            GameObject h = Util.Clone(heartSource);
            h.SetActive(true);
            hearts.Add(h.GetComponentInChildren<Image>());
        }

        heartSource.SetActive(false);
    }

	public void UpdateState() {

        lockedContainer.SetActive(false);
        freeContainer.SetActive(false);
        selectedContainer.SetActive(false);

        var shipObj = Shared.GetShip(data.id);

        var locked = data.CanBeLocked();
        // A ship counts as purchased if its data says so or its saved state does.
        var purchased = data.purchased || shipObj.purchased;

	    if (purchased) {
		    locked = false;
	    } else if (locked) {
		    var lockedByWorld = data.lockedByStars != null;
		    var lockedByAchievement = data.lockedByAchievement != null;

		    if (lockedByWorld) {
			    var byWorld = Shared.GetWorld(data.lockedByStars.id);
			    if (byWorld.bestStars == 3) {
				    lockedByWorld = false;
			    }
		    }

		    if (lockedByAchievement) {
			    if (Shared.IsAchReached(data.lockedByAchievement.id)) {
				    lockedByAchievement = false;
			    }
		    }

		    locked = lockedByWorld || lockedByAchievement;
	    }

		// Priority is locked first, then the saved selectedShipId, then free.
		if (locked) {
            lockedContainer.SetActive(true);
        } else if (Shared.data.selectedShipId == data.id) {
            selectedContainer.SetActive(true);
        } else {
            freeContainer.SetActive(true);
        }

		shipVisual.color = locked ? Color.black : Color.white;
        foreach (var x in hearts) {
			x.color = locked ? Color.black : Color.white;
        }
		
		shipName.gameObject.SetActive(!locked);

		// These containers follow the purchased state only, so a ship that is unlocked but
		// unbought still shows its purchase panel.
		purchaseContainer.SetActive(!purchased);
		selectContainer.SetActive(purchased);

		infoFreeContainer.SetActive(purchased);
		infoPurchaseContainer.SetActive(!purchased);

		// With 200 coins and cost 250 the button is disabled, shows the inactive text and uses
		// sprite-swap transitions instead of color tint.
		bool canBuy = UI.userCoins >= data.cost;

		purchaseButton.interactable = canBuy;
		purchaseButtonTextActive.gameObject.SetActive(canBuy);
		purchaseButtonTextInactive.gameObject.SetActive(!canBuy);
		purchaseButton.transition = canBuy ? Selectable.Transition.ColorTint : Selectable.Transition.SpriteSwap;
	}

	/// <summary>
	/// Skipped when epilepsy mode is on; Update then fades the alpha from 1.
	/// </summary>
	public void Flash() {
		if (Shared.options.epilepsyMode) {
			return;
		}
		
		flash.SetAlpha(1);
		flash.gameObject.SetActive(true);
	}

	/// <summary>
	/// The ship state is saved before UpdateState so the card redraws as purchased; the share event
	/// uses the 1-based number id+1.
	/// </summary>
	public void OnPurchaseClick() {
		UI.OnCoinsSpent(data.cost);		
		var shipObj = Shared.GetShip(data.id);
		shipObj.purchased = true;
		Shared.Save();
		UpdateState();
		
		Flash();
		ShareWindow.shareEvent = new ShareWindow.Event(ShareWindow.Event.Type.BuyShip, data.id+1, data.shipName);
		ShareWindow.I.Show();
	}

	public void OnSelectClick() {
		Shared.data.selectedShipId = data.id;
		Shared.Save();

		SoundPlayHelper.Play(SoundData.I.upgrade);
		
		// The card must sit under a HorizontalSlider whose items each hold a ship; the other cards
		// are redrawn so the previously selected one returns to its free state.
		var slider = this.transform.GetComponentInParent<HorizontalSlider>();

		UpdateState();
		Flash();

		foreach (var x in slider.items) {
			if (x.ship != this) {
				x.ship.UpdateState();
			}
		}
	}

	void Update() {
		if (flash.gameObject.activeSelf) {

			// Alpha falls by 4 per second, so a full flash is gone in about a quarter of a second.
			float a = flash.color.a - Time.deltaTime * 4;

			if (a <= 0) {
				flash.gameObject.SetActive(false);
			} else {
				flash.SetAlpha(a);
			}
		}
	}
}
