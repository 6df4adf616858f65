/*
 * Menu that lists its items in a HorizontalSlider and pairs the slider's fades with the
 * UpperPanel's.
 */
using UnityEngine;
using System.Collections;

public class UIMenuSlider : UIMenu {
	protected HorizontalSlider slider;
	
	public void InitAsHSlider(ScriptableObject[] items) {
		slider = GetComponent<HorizontalSlider>();
		slider.currentItem = currentItem;
		// The slider reports index changes back through this callback into currentItem.
		slider.OnCurrentItemChanged = (int ci) => {
			currentItem = ci;
		};

		foreach (ScriptableObject item in items) {
			if (PrepareItem(item)) {
				slider.AddItem(item, false);
			}
		}

		// An out-of-range index, such as 5 with three items kept, resets to 0, but the slider was
		// given its index before this check.
		if (currentItem > slider.items.Count-1) {
			currentItem = 0;
		}
	}

	public override void BeginFadeIn() {
		slider.BeginFadeIn();
	}

	public override IEnumerator FadeIn() {
		UpperPanel.Show(this);
		return slider.FadeIn();
	}

	public override IEnumerator FadeOut() {
		UpperPanel.Hide();
		return slider.FadeOut();
	}

	public virtual void Refresh() {
		
	}
}
