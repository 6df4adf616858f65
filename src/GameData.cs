/*
 * Asset holding the settings for collectables and obstacles. Init sets each obstacle's id to its
 * array index.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameData", menuName = "Game/GameData", order = 1)]
public class GameData : ScriptableObject
{
	public CollectableData coins;
	public CollectableData shield;
	public ObstacleData[] obstacles;

	public void Init()
	{
		for (int i = 0; i < obstacles.Length; i++)
		{
			obstacles[i].id = i;
		}
	}
}
