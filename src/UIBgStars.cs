/*
 * Scrolls a RawImage texture vertically by speed UV units per second.
 */
using UnityEngine;

public class UIBgStars : MonoBehaviour {

	private UnityEngine.UI.RawImage image;
	public float speed;

	void Start () {
		image = GetComponent<UnityEngine.UI.RawImage>();
	}
	
	void Update () {
		Rect uv = image.uvRect;
		uv.y += Time.deltaTime * speed;
		// Removes the integer part so the offset stays small; 1.3 becomes 0.3.
		uv.y -= (int)uv.y;
		image.uvRect = uv;
	}
}
