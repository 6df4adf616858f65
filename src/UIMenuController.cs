using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIMenuController : MonoBehaviour {
	public static UIMenuController I;
	
	List<UIMenu> history = new List<UIMenu>();
	UIMenu inMenu;
	UIMenu outMenu;

	public GameObject lockUI;
	bool animating;

	public string lastOpenedMenuName;
	
	/// <summary>
	/// With one menu or none in the history, Back has nowhere to return to.
	/// </summary>
	public bool isRoot { get { return history.Count < 2; } }
	
	void Awake() {
		I = this;
	}

	public static void OpenNotFromMainMenuHack() {
		//UIMenu if it's not opened through Back_ cannot be in the history
		//or when swiping back from game, it goes into this Menu as expected
		//but next time we hit Back_ it's removed from history and breaks navigation
		I.history.Insert(0, MainMenu.I);
	}

	public static void Show(UIMenu menu) {
		I.Show_(menu);
	}

	void Show_(UIMenu menu) {
		if (menu == null) {
			return;
		}
		// A menu already queued to fade in is ignored, so it is not added to the history twice.
		if (menu == inMenu) {
			return;
		}
	
		inMenu = menu;
		// The current top is queued to fade out; Start does the actual switch on a later frame.
		if (history.Count > 0) {
			outMenu = history[history.Count - 1];
		}
		history.Add(inMenu);
	}

	public static void Back() {
		I.Back_();
	}

	void Back_() {
		// Back is ignored mid-transition so the history cannot shift under a running fade.
		if (animating) {
			return;
		}
		if (history.Count > 0) {
			int index = history.Count-1;
			outMenu = history[index];
			history.RemoveAt(index);

			if (history.Count > 0) {
				// index now points at the new top, which stays in the history.
				index--;
				inMenu = history[index];
			}
		}
	}

	/// <summary>
	/// Runs for the component's lifetime. The old menu fully fades out and is deactivated before
	/// the new one fades in, with lockUI blocking input throughout.
	/// </summary>
	IEnumerator Start() {
		while (true) {
			
			animating = false;
			if (outMenu != null) {
				animating = true;
				lockUI.SetActive(true);

				yield return StartCoroutine(outMenu.FadeOut());
				
				outMenu.gameObject.SetActive(false);
				outMenu = null;

				lockUI.SetActive(false);
			}
			if (inMenu != null) {
				animating = true;
				lockUI.SetActive(true);

				inMenu.gameObject.SetActive(true);
				inMenu.BeginFadeIn();

				yield return StartCoroutine(inMenu.FadeIn());

				// Recorded only after the fade-in has finished.
				lastOpenedMenuName = inMenu.name;
				inMenu = null;

				lockUI.SetActive(false);
			}

			yield return null;
		}
	}
}
