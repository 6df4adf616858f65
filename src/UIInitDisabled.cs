/*
 * Base class whose OnInit runs at most once through Init.
 */
using UnityEngine;

public class UIInitDisabled : MonoBehaviour {
	private bool initiated;

	public void Init() {
		if (!initiated) {
			OnInit();
			initiated = true;
		}
	}

	public virtual void OnInit() {

	}
}
