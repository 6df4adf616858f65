/*
 * Both banner methods are empty, so show and destroy calls have no effect.
 */
using UnityEngine;

public class Commercial 
{
	public static void ShowBottomBanner()
	{
	}

	public static void DestroyBottomBanner()
	{

	}
}
