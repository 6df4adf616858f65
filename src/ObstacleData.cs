/*
 * Configuration asset for one obstacle type. It picks a random sprite and spawns the prefab in one
 * of three ways: TryPlace tries a random spot on the spawn line, Place and Place5 spawn at a given
 * position and send a network message, and PlaceOnClient spawns without sending anything.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ObstacleData", menuName = "Game/ObstacleData", order = 1)]
public class ObstacleData : ScriptableObject
{
	/// <summary>
	/// Not stored in the asset, so it has to be set at runtime; it is the value sent in every
	/// placement message.
	/// </summary>
	[System.NonSerialized]
	public int id;
	public GameObject prefab;
	public Sprite[] visualSprites;
	public Vector2 size;
	public bool changeSpritesInWarp;


	public Sprite GetVisualSprite()
	{
		if (visualSprites.Length == 0)
			return null;

		// The int overload of Random.Range excludes its maximum, so the index always stays inside
		// the array.
		return visualSprites[Random.Range(0, visualSprites.Length)];
	}


	public virtual void TryPlace()
	{
		float fillRate = Game.I.worldData.consts.blocksDensity;
		if (UFO.I.isActive)
			fillRate = 0.1f;

		// Placement is decided only in offline play, on the server, or by a client whose
		// connection timed out.
		if (!Game.I.onlineMode || NetworkGame.isServer || NetworkGame.I.disconnectedByTimout)
		{
			Vector3 pos = Game.I.obstacleSpawnLine.position;
			float distToScreenSide = Game.GetDistanceToScreenSide();
			pos.x = Random.Range(Game.I.mirrorMode ? 0f : -distToScreenSide, distToScreenSide);
			pos.y -= Random.value;

			float margin = Game.I.worldData.consts.blockMargin;
			if (Obstackles.I.HaveFreePlace(pos, this.size.x * margin, this.size.y * margin,
				(Vector3 npos) => { pos = npos; }
			))
			{
				GameObject go = Instantiate(this.prefab, pos, Quaternion.identity);
				go.SetActive(true);

				// With blocksDensity 0.3, about 70% of placed obstacles are hidden and never
				// broadcast. During a UFO the rate drops to 0.1, so about 90% are hidden.
				if (Random.value > fillRate)
				{
					Obstacle obstacle = go.GetComponent<Obstacle>();
					if (obstacle != null)
						obstacle.MakeHidden();
				}
				else
				{
					NetworkGame.PlaceObstacle(this.id, pos);
				}

				Obstackles.I.Register(go);
			}
		}
	}


	public virtual GameObject Place(Vector3 pos)
	{
		GameObject go = Instantiate(this.prefab, pos, Quaternion.identity);
		go.SetActive(true);

		NetworkGame.PlaceObstacle(this.id, pos);

		return go;
	}


	public virtual GameObject Place5(Vector3 pos, float dir)
	{
		GameObject go = Instantiate(this.prefab, pos, Quaternion.identity);
		go.SetActive(true);
		
		NetworkGame.PlaceObstacle5(this.id, pos, dir);
		
		return go;
	}


	public virtual void PlaceOnClient(Vector3 pos)
	{
		GameObject go = Instantiate(this.prefab, pos, Quaternion.identity);
		go.SetActive(true);
	}
}
