/*
 * Jump enlarges the coin icon to 1.2 times its Awake scale, and Update eases it back by lerping
 * with a factor of four times deltaTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinIcon : MonoBehaviour
{
	public static CoinIcon I;
	public RectTransform coinsFlyTarget;
	void Awake()
	{
		I = this;
		sourceScale = transform.localScale;
	}

	Vector3 sourceScale = Vector3.one;

	public void Jump()
	{
		transform.localScale = sourceScale * 1.2f;
	}

	void Update()
	{
		transform.localScale = Vector3.Lerp(transform.localScale, sourceScale, Time.deltaTime * 4);
	}
}
