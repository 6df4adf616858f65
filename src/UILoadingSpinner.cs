using UnityEngine;
using System.Collections;

public class UILoadingSpinner : UIInitDisabled {
	
	public static UILoadingSpinner I;

	private UIElement elem;
	private UIElement.Params animationParams;

	public override void OnInit() {
		I = this;
		elem = GetComponent<UIElement>();

		animationParams = new UIElement.Params {
			time = .5f,
			alpha = 0,
			scale = 1
		};

		gameObject.SetActive(false);
	}

	public IEnumerator FadeIn() {
		elem.FadeIn(animationParams);
		while (elem.isAnimating) {
			yield return null;
		}
	}

	public IEnumerator FadeOut() {
		elem.FadeOut(animationParams);
		while (elem.isAnimating) {
			yield return null;
		}
	}

	void Update() {
		// Scaled by deltaTime, so it turns 400 degrees per second whatever the frame rate.
		transform.Rotate(Vector3.back, Time.deltaTime * 400);
	}


}
