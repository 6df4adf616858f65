using System.Collections;
using UnityEngine;

/// <summary>
/// One world: its constants, background, planets, and the modes its levels run.
/// </summary>
[CreateAssetMenu(fileName = "WorldData", menuName = "Game/WorldData")]
public class WorldData : ScriptableObject
{
	public WorldConsts consts;
	public string nameForAnalytics;
	/// <summary>
	/// Levels run warp modes only, with no normal phase between them.
	/// </summary>
	public bool onlyWarpMode;
	/// <summary>
	/// Warps play the black hole sound.
	/// </summary>
	public bool blackHoleLevel;
	public int onlineWinCoinsReward;
	public Material bgMaterial;
	public WarpMode normalMode;
	/// <summary>
	/// One per level from level 1; levels past the end repeat the last one.
	/// </summary>
	public WarpMode[] warpModes;
	public GameObject[] planets;

	public IEnumerator NormalMode()
	{
		return normalMode.UpdateLoop();
	}

	public IEnumerator WarpMode()
	{
		int i = Mathf.Clamp(Game.I.level - 1, 0, warpModes.Length - 1);
		return warpModes[i].UpdateLoop();
	}

	/// <summary>
	/// A random planet made at pos, or null when the world has none.
	/// </summary>
	public GameObject PlacePlanet(Vector3 pos)
	{
		if (planets.Length == 0)
			return null;
		return Instantiate(planets[Random.Range(0, planets.Length)], pos, Quaternion.identity);
	}
}
