/*
 * Round-trips a two-item list through JsonUtility, printing the JSON and then each value read
 * back, 1 then 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class JSONTest : MonoBehaviour
{
	/// <summary>
	/// JsonUtility writes nested custom classes only when they are marked Serializable.
	/// </summary>
	[System.Serializable]
	public class Item
	{
		public int value;
	}

	[System.Serializable]
	public class Data
	{
		public List<Item> items = new List<Item>();
	}

	void Start()
	{
		var data = new Data();
		data.items.Add(new Item { value = 1 });
		data.items.Add(new Item { value = 2 });

		var json = JsonUtility.ToJson(data);
		data = null;
		print(json);

		var result = JsonUtility.FromJson<Data>(json);
		foreach (var item in result.items)
		{
			print(item.value);
		}
	}
}
