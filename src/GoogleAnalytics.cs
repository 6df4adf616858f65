/*
 * On the first call, instantiates the GAv4 prefab from Resources and stores its GoogleAnalyticsV4
 * component in I.
 */
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalyticsV4 I;

	public static void Init()
	{
		if (I == null)
		{
			var prefab = Resources.Load("GAv4") as GameObject;
			var instance = Instantiate(prefab);
			I = instance.GetComponent<GoogleAnalyticsV4>();
		}
	}
}
