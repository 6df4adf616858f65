using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers for cloning, formatting and fading, several of them used as extension methods.
/// </summary>
public static class Util
{
	/// <summary>
	/// A copy placed under the same parent as the original.
	/// </summary>
	public static GameObject Clone(GameObject go)
	{
		return Object.Instantiate(go, go.transform.parent);
	}

	public static GameObject CloneNoParent(this GameObject go)
	{
		return Object.Instantiate(go);
	}

	public static GameObject CreateChild(Transform parent, GameObject prefab)
	{
		return Object.Instantiate(prefab, parent);
	}

	public static void Destroy(GameObject go)
	{
		Object.Destroy(go);
	}

	public static int Round(float value)
	{
		return (int)System.Math.Round(value);
	}

	/// <summary>
	/// How many of the three thresholds the score reaches.
	/// </summary>
	public static int StarsCount(int score, int star1, int star2, int star3)
	{
		return (score >= star1 ? 1 : 0) + (score >= star2 ? 1 : 0) + (score >= star3 ? 1 : 0);
	}

	public static bool IsNaN(Vector3 v)
	{
		return float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z);
	}

	/// <summary>
	/// From the threshold up, the value in thousands with one decimal at most: 12500 gives "12.5k".
	/// </summary>
	public static string Format_k(int value, int threshold = 1000)
	{
		if (value < threshold)
			return value.ToString();
		return (value / 1000f).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "k";
	}

	public static string FormatK(int value)
	{
		return Format_k(value);
	}

	/// <summary>
	/// Groups of three digits split by dots: 1000000 gives "1.000.000".
	/// </summary>
	public static string FormatDots(this int value)
	{
		return value.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.');
	}

	/// <summary>
	/// A value in [0,1) that depends only on the seed, so the same seed always gives the same value.
	/// </summary>
	public static float Rand(float seed)
	{
		return Mathf.Abs(Mathf.Sin(seed * 12.9898f) * 43758.5453f) % 1f;
	}

	/// <summary>
	/// Calls back with 0 first, then once per frame until it reaches exactly 1; speed is per
	/// second of game time.
	/// </summary>
	public static IEnumerator FadeIn(float speed, System.Action<float> eachFrameCallback)
	{
		float alpha = 0;

		eachFrameCallback(alpha);

		while (alpha < 1)
		{
			alpha += Time.deltaTime * speed;
			alpha = Mathf.Clamp01(alpha);
			eachFrameCallback(alpha);
			yield return null;
		}
	}

	public static void SetAlpha(this Image image, float alpha)
	{
		var c = image.color;
		c.a = alpha;
		image.color = c;
	}

	public static void SetAlpha(this SpriteRenderer sr, float alpha)
	{
		var c = sr.color;
		c.a = alpha;
		sr.color = c;
	}

	/// <summary>
	/// The colour with red, green and blue scaled by brightness; alpha is kept.
	/// </summary>
	public static Color SetBrightness(this Color c, float brightness)
	{
		return new Color(c.r * brightness, c.g * brightness, c.b * brightness, c.a);
	}

	public static void SetBrightness(this Image image, float brightness)
	{
		image.color = image.color.SetBrightness(brightness);
	}
}
