/*
 * Shows UI.userCoins in a Text and eases the displayed number toward the real count each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUserCoinsText : MonoBehaviour {
	public static UIUserCoinsText I;

	public int formatK = 10000;

	float coins;
	float lerpToCoins;

	Text text;

	int wasCoins = -1;

	void Awake(){
		I = this;
	}

	void Start () {
	
		coins = UI.userCoins;
		lerpToCoins = coins;

		text = GetComponent<Text>();
	}
	
	void Update () {
		lerpToCoins = UI.userCoins;

		coins = Mathf.Lerp(coins, lerpToCoins + 0.1f, Time.deltaTime * 8);

		int intCoins = Util.Round(coins);

		// The text is rewritten only when the rounded value changes; wasCoins starts at -1, so the
		// first frame writes any non-negative count.
		if (intCoins != wasCoins) {
			wasCoins = intCoins;

			text.text = Util.Format_k(intCoins, formatK);
		}
	}
}
