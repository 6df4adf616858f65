/*
 * Defines one kind of pickup with its prefab and sprites. Spawn creates the object and initializes
 * its Collectable. On an online server it also asks clients to create the pickup. SpawnNebula does
 * the same creation locally only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CollectableData", menuName = "Game/CollectableData", order = 1)]
public class CollectableData : ScriptableObject 
{
	public enum Type
	{
		Coins = 0,
		Shield = 1
	}

	public Type type;
	public GameObject prefab;
	public Sprite[] sprites;

	public GameObject Spawn(Vector3 pos)
	{
		GameObject obj = UnityEngine.Object.Instantiate(prefab, pos, Quaternion.identity);
		Collectable c = obj.GetComponent<Collectable>();
		c.Init (this);

		if (Game.I.onlineMode && NetworkGame.isServer)
		{
			NetworkGame.CreateCollectableOnClient (pos, type);
		}

		return obj;
	}

	public GameObject SpawnNebula(Vector3 pos)
	{
		GameObject obj = UnityEngine.Object.Instantiate(prefab, pos, Quaternion.identity);
		Collectable c = obj.GetComponent<Collectable>();
		c.Init (this);

		return obj;
	}
}
