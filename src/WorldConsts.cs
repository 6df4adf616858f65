/*
 * Holds speed, timing, spawning, drop and star-score settings for a world, and derives the current
 * movement speed from them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WorldConsts", menuName = "Game/WorldConsts")]
public class WorldConsts : ScriptableObject {

	public float speed = 2f;
	public float speedAddPerLevel = 0.1f;

	public float warpSpeed = 4;
	public float warpSpeedAddPerLevel = 0.1f;
    
	public float shiftSpeed = 4;
	public float shiftAcceleration = 4;

	public float normalModeTime = 10;
	public float normalModeTimeAddPerLevel = 1;

	public float warpModeTime = 10;
	public float warpModeTimeAddPerLevel = 1;
	public float warpModeBlockInterval = 2;
	public int warpModeBlockMaxCount = 6;

	public float shieldDropChance = 0.1f;
	public float lootDropInterval = 5;
	public float blocksDensity = 1;

	public float blockMargin = 1.2f;

	public int star1Score = 500;
	public int star2Score = 1000;
	public int star3Score = 2000;

	/// <summary>
	/// Blends normal and warp speed for the current level by warpSpeedAdd: at level 1 with
	/// defaults, 2 and 4 blended by 0.5 gives 3; at level 3 with 0, 2.2.
	/// </summary>
	public float GetFullSpeed() {
		var lvl = Game.I.level-1;
		var a = speed+speedAddPerLevel*lvl;
		var b = warpSpeed+warpSpeedAddPerLevel*lvl;
		var diff = (b-a)*Game.I.warpSpeedAdd;
		return a+diff;
	}
}
