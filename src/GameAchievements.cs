/*
 * Grants achievements that are not yet reached. Show compares each one with cumulative totals in
 * Shared.data, and for each one met it adds its reward coins, marks it reached and shows a popup,
 * then saves once at the end. displaying tells whether this call showed any popup. Stars
 * achievements are skipped during online games.
 */
using UnityEngine;

public class GameAchievements : MonoBehaviour {
	public static GameAchievements I;

	public UIAchivementData[] achivements;
	public bool displaying = false;

	void Awake () {
		I = this;
	}

	public void Show () {
		displaying = false;
		
		foreach (UIAchivementData ach in achivements) {
			if (ach.type == UIAchivementData.Type.Stars && Game.I != null && Game.I.onlineMode) {
				continue;
			}
			if (!Shared.IsAchReached(ach.id)) {
				// check if we can show this achievement
				bool shouldShow = false;
				switch (ach.type) {
					case UIAchivementData.Type.Coins:
						shouldShow = (Shared.data.totalCoinsCollected >= ach.rewardTargetCount);
						break;
					case UIAchivementData.Type.Stars:
						shouldShow = (Shared.data.maxStarsCollected >= ach.rewardTargetCount);
						break;
					case UIAchivementData.Type.Score:
						shouldShow = (Shared.data.totalScoreReached >= ach.rewardTargetCount);
						break;
					case UIAchivementData.Type.ScorePerLevel:
						shouldShow = (Shared.data.maxScorePerLevel >= ach.rewardTargetCount);
						break;
					case UIAchivementData.Type.Video:
						shouldShow = (Shared.data.videoViewed >= ach.rewardTargetCount);
						break;
				}

				if (shouldShow) {
					displaying = true;
					Shared.data.coins += ach.reward;
					Shared.SetReachedAch(ach.id);
					AchPopup.I.Show(ach);
				}
			}
		}

		Shared.Save();
	}
}
