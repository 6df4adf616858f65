using UnityEngine;

/// <summary>
/// One ship's card in the ships carousel. id is the ship id, as Shared.GetShip reads it.
/// </summary>
[CreateAssetMenu(fileName = "UIShipData", menuName = "Game/UIShipData")]
public class UIShipData : ScriptableObject
{
	public int id;
	public string shipName;
	public int cost;
	public int lifes;
	/// <summary>
	/// Owned from the start, without buying.
	/// </summary>
	public bool purchased;
	public string lockedText;
	/// <summary>
	/// Locked until this world has 3 stars.
	/// </summary>
	public UIPlanetData lockedByStars;
	/// <summary>
	/// Locked until this achievement is reached.
	/// </summary>
	public UIAchivementData lockedByAchievement;

	public bool CanBeLocked()
	{
		return lockedByStars != null || lockedByAchievement != null;
	}
}
