/*
 * On Awake, calls Init on each UIInitDisabled below, inactive ones included.
 */
using UnityEngine;

public class UIInitializeDisabled : MonoBehaviour {

	void Awake () {
		UIInitDisabled[] comps = GetComponentsInChildren<UIInitDisabled>(true);

		foreach (var x in comps) {
			x.Init();
		}
	}
}
