/*
 * Fetches the "Game" table through CloudConnectorCore and keeps its rows as Items. It then writes
 * matching values onto the WorldConsts assets World1 to World5 by reflection. Read must run as a
 * coroutine: it registers ParseData, requests the table, waits up to three seconds, then
 * unregisters. Get afterwards looks rows up by Variable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Reflection;
using System.Globalization;

public class GoogleData : MonoBehaviour
{
	public static GoogleData I = null;
	/// <summary>
	/// Set true by any parsed response, even one for a different query or table.
	/// </summary>
	public static bool loaded = false;
	public bool received;

	List<Item> items = new List<Item>();
	string tableName = "Game";

	void Awake()
	{
		I = this;
	}

	public static void Get(string variable, System.Action<Item> getValue)
	{
		var item = I.items.FirstOrDefault(si => { return si.Variable == variable; });
		if (item != null)
		{
			getValue(item);
		}
	}

	[System.Serializable]
	public class Item
	{
		public string Variable;
		public string Default;
		public string World1;
		public string World2;
		public string World3;
		public string World4;
		public string World5;
	}

	public IEnumerator Read()
	{
		received = false;
		CloudConnectorCore.processedResponseCallback.AddListener(ParseData);
		CloudConnectorCore.GetTable(tableName, true);
		// Three seconds of frame time. On timeout the listener is still removed and items keep
		// their earlier contents.
		float timeout = 3;
		while (!received)
		{
			timeout -= Time.deltaTime;
			if (timeout < 0)
			{
				break;
			}
			yield return null;
		}
		CloudConnectorCore.processedResponseCallback.RemoveListener(ParseData);
	}

	public void ParseData(CloudConnectorCore.QueryType query, List<string> objTypeNames, List<string> jsonData)
	{
		if (query == CloudConnectorCore.QueryType.getTable && string.Compare(objTypeNames[0], tableName) == 0)
		{
			var itemsFromJson = GSFUJsonHelper.JsonArray<Item>(jsonData[0]);
			print("items: " + itemsFromJson.Length);
			items = itemsFromJson.ToList();
		}

		// Runs even when the response was for another query, which reapplies rows held from
		// before.
		if (items.Count > 0)
		{
			LoadWorld("World1");
			LoadWorld("World2");
			LoadWorld("World3");
			LoadWorld("World4");
			LoadWorld("World5");
		}
		received = true;
		loaded = true;
	}

	void LoadWorld(string id)
	{
		var worldConsts = Resources.Load<WorldConsts>("Consts/" + id);
		// Picks the Item column named after the world. For example, "World3" reads item.World3,
		// and an empty cell falls back to Default.
		var itemFields = typeof(Item).GetFields();
		if (worldConsts != null)
		{
			var fields = worldConsts.GetType().GetFields();
			foreach (var field in fields)
			{
				var item = items.FirstOrDefault(si => { return si.Variable == field.Name; });

				if (item != null)
				{
					var itemDefault = item.Default;

					string value = string.Empty;

					foreach (var f in itemFields)
					{
						if (f.Name == id)
						{
							value = f.GetValue(item) as string;
							break;
						}
					}

					if (string.IsNullOrEmpty(value))
					{
						value = itemDefault;
					}

					if (!string.IsNullOrEmpty(value))
					{
						// Only float and int fields are written; other field types are left alone. The sheet
						// writes decimals with a dot, whatever the device's locale.
						if (field.FieldType == typeof(float))
							field.SetValue(worldConsts, float.Parse(value, CultureInfo.InvariantCulture));
						else
						if (field.FieldType == typeof(int))
							field.SetValue(worldConsts, int.Parse(value));
					}
				}
			}
		}
	}
}
