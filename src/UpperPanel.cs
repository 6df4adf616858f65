using UnityEngine;
using UnityEngine.UI;

public class UpperPanel : UIInitDisabled {
	public static UpperPanel I;

	public GameObject addButtonContainer;

	public UIElement element;

	public static bool IsAnimating { get { return I.element.isAnimating; } }

	public override void OnInit() {
		I = this;
		
		element = GetComponent<UIElement>();

		gameObject.SetActive(false);
	}

	public static void Show(UIMenu parent) {
		
		I.gameObject.SetActive(true);

		var effect = new UIElement.Params {
			time = 0.5f,
			delay = 0,
			shiftY = 200,
			shiftX = 0,
			scale = 1,
			alpha = 1,

			curve = UI.data.mainMenuButtonShowCurve,
		};

		I.element.FadeIn(effect);

		// The add-button container is hidden only when the shop menu is the parent.
		var hideButtons = parent == ShopMenu.I;
		I.addButtonContainer.SetActive(!hideButtons);
	}

	public static void Hide() {
		var effect = new UIElement.Params {
			time = 0.5f,
			delay = 0,
			shiftY = 200,
			shiftX = 0,
			scale = 1,
			alpha = 1,

			curve = UI.data.mainMenuButtonShowCurve,
		};

		I.element.FadeOut(effect);
	}
}
