using UnityEngine;

/// <summary>
/// One world's card in the planets carousel. id is the world id, as Shared.GetWorld reads it.
/// </summary>
[CreateAssetMenu(fileName = "UIPlanetData", menuName = "Game/UIPlanetData")]
public class UIPlanetData : ScriptableObject
{
	public enum Type
	{
		Normal,
		Online,
		ComingSoon,
	}

	public int id;
	public Type type;
	public string starSystemName;
	public string planetName;
	public Sprite icon;
	public Sprite background;
	public Sprite backgroundOnline;
	/// <summary>
	/// Price in coins; 0 means free.
	/// </summary>
	public int cost;
	/// <summary>
	/// The world that opens this one by reaching 3 stars; none leaves it open.
	/// </summary>
	public UIPlanetData lockedByPlanetStars;
	public string lockedText;

	public bool CanBeLocked()
	{
		return lockedByPlanetStars != null;
	}
}
