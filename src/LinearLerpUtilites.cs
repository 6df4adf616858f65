/*
 * Steps a float toward a target by a fixed amount without passing it: 3 toward 5 by 4 gives 5.
 */
using UnityEngine;

public static class LinearLerpUtilites
{
	public static float LinearLerp(this float from, float to, float value)
	{
		if (to > from)
		{
			from += value;
			if (from > to)
			{
				from = to;
			}
		}
		else if (to < from)
		{
			from -= value;
			if (from < to)
			{
				from = to;
			}
		}
		return from;
	}
}
