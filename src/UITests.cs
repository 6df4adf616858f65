/*
 * Handlers that open UI windows with fixed or cycling sample data for manual checks.
 */
using UnityEngine;

public class UITests : MonoBehaviour {

	public void GameOverWindowTest() {
		GameOverWindow.I.Show(new GameOverWindow.Data {
			score = 2399,
			bestScore = 2602,
			coins = 32,
			star1score = 500,
			star2score = 1000,
			star3score = 2000
		});
	}

	int currentAchivement = 0;

	public void AchPopupTest() {
		// Wraps back to the first achievement after the last, so repeated calls cycle through all
		// of them.
		if (currentAchivement > UI.data.achivements.Length-1) {
			currentAchivement = 0;
		}
		
		AchPopup.I.Show(UI.data.achivements[currentAchivement]);
	
		currentAchivement++;
	}

	public void LoadingTest() {
		Loading.Load("Menu");
	}

	public void LikeTest() {
		LikeWindow.I.Show();
	}
}
