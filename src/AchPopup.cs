using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up for a reached achievement: its caption and reward. Several shown at once queue up and
/// appear one after another.
/// </summary>
public class AchPopup : UIInitDisabled
{
	public static AchPopup I;

	public UIElement selfAnim;
	public Text captionLabel;
	public Text rewardLabel;

	Queue<UIAchivementData> queue = new Queue<UIAchivementData>();

	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}

	public void Show(UIAchivementData data)
	{
		queue.Enqueue(data);
		// A running coroutine takes the new entry in its turn.
		if (queue.Count > 1 && gameObject.activeSelf) return;
		gameObject.SetActive(true);
		StartCoroutine(UpdateCoroutine());
	}

	IEnumerator UpdateCoroutine()
	{
		var p = new UIElement.Params{ time = 0.5f, alpha = 0, scale = 1, shiftY = 300 };
		while (queue.Count > 0)
		{
			var data = queue.Peek();
			captionLabel.text = data.caption;
			rewardLabel.text = "+" + data.reward;
			selfAnim.FadeIn(p);
			while (selfAnim.isAnimating) yield return null;
			// Unscaled, as the fades, so a paused game does not hold the queue.
			for (float t = 2; t > 0; t -= Time.unscaledDeltaTime) yield return null;
			selfAnim.FadeOut(p);
			while (selfAnim.isAnimating) yield return null;
			queue.Dequeue();
		}
		gameObject.SetActive(false);
	}
}
