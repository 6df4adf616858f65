/*
 * Mirrors a ScrollRect's vertical position onto a Slider each time OnValueChanged is called; 1 is
 * the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollViewVerticalSlider : MonoBehaviour {

	public Slider slider;
	ScrollRect scroll;

	void Awake() {
		scroll = GetComponent<ScrollRect>();
		slider.normalizedValue = 1;
	}

	public void OnValueChanged() {
		slider.normalizedValue = scroll.normalizedPosition.y;
	}
}
