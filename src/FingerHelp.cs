/*
 * Shows a pulsing pointer over a target transform, only while Shared.data.ufoFingerShowTimes is
 * below 1. Show has to be called again on each frame to keep the pointer up, because Update hides
 * it once its frame counter reaches zero.
 */
using UnityEngine;

public class FingerHelp : UIInitDisabled {
	public static FingerHelp I;
	public GameObject fingerContainer;
	int visibleFrames = 0;
	Transform target;

	public override void OnInit () {
		I = this;
		fingerContainer.SetActive(false);
	}

	public void Show(Transform _target) {
		if (Shared.data.ufoFingerShowTimes < 1) {
			target = _target;
			visibleFrames = 1;
			fingerContainer.SetActive(true);
		}
	}

	void Update () {
		if (visibleFrames > 0) {
			visibleFrames--;

			// The scale swings between 1 and 1.25. With sin(16t), one full pulse takes about 0.39
			// seconds.
			float scale = 1 + (1 + Mathf.Sin(Time.time * 16))/ 8;
			fingerContainer.transform.localScale = Vector3.one * scale;

			if (visibleFrames <= 0) {
				fingerContainer.SetActive(false);
			}

			if (target != null) {
				Vector2 targetPos = RectTransformUtility.WorldToScreenPoint(Camera.main, target.position);
				transform.position = targetPos;
			} else {
				fingerContainer.SetActive(false);
			}
		}
	}
}
