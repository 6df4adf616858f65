using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// On-screen steering button of UILeftButton and UIRightButton: pressed while held; shown, and so
/// touchable, only when the controls are buttons (type 0) and the arrows option is on.
/// </summary>
public class UIArrowButton : EventTrigger
{
	public bool pressed;

	public override void OnPointerDown(PointerEventData eventData)
	{
		pressed = true;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		pressed = false;
	}

	void Update()
	{
		// The image is switched rather than the object, so Update keeps running while hidden.
		bool shown = Shared.options.controlsType == 0 && Shared.options.showGameplayArrows;
		GetComponent<Image>().enabled = shown;
		if (!shown) pressed = false;
	}
}
