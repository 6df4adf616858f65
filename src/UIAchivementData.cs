using UnityEngine;

/// <summary>
/// One achievement: reached when the saved counter its type names gets to rewardTargetCount.
/// </summary>
[CreateAssetMenu(fileName = "UIAchivementData", menuName = "Game/UIAchivementData")]
public class UIAchivementData : ScriptableObject
{
	public enum Type
	{
		Coins,
		Stars,
		Score,
		ScorePerLevel,
		Video,
	}

	public int id;
	public Type type;
	public string caption;
	public string description;
	public Sprite icon;
	public Sprite iconInactive;
	public int rewardTargetCount;
	/// <summary>
	/// Coins paid once when reached.
	/// </summary>
	public int reward;

	/// <summary>
	/// The saved counter this achievement's type is compared on, as GameAchievements does.
	/// </summary>
	public int countRuntime
	{
		get
		{
			switch (type)
			{
			case Type.Coins:
				return Shared.data.totalCoinsCollected;
			case Type.Stars:
				return Shared.data.maxStarsCollected;
			case Type.Score:
				return Shared.data.totalScoreReached;
			case Type.ScorePerLevel:
				return Shared.data.maxScorePerLevel;
			default:
				return Shared.data.videoViewed;
			}
		}
	}

	/// <summary>
	/// Progress toward the target, from 0 to 1.
	/// </summary>
	public float GetDelta()
	{
		return Mathf.Clamp01((float)countRuntime / rewardTargetCount);
	}
}
