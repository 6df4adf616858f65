/*
 * Base menu with virtual hooks for subclasses to override; Show runs Init and passes the menu to
 * UIMenuController, whose loop calls BeginFadeIn, FadeIn and FadeOut.
 */
using UnityEngine;
using System.Collections;

public class UIMenu : UIInitDisabled {
	[System.NonSerialized]
	public int currentItem;
	
	public virtual void Create() {
	}

	public void Show() {
		Init();
		UIMenuController.Show(this);
	}

	void Awake() {
		Init();
	}

	public virtual bool PrepareItem(ScriptableObject data) {
		return true;
	}

	public virtual void BeginFadeIn() {
	}

	public virtual IEnumerator FadeIn() {
		yield return null;
	}

	public virtual IEnumerator FadeOut() {
		yield return null;
	}
}
