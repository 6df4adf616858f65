/*
 * Execute clones imageSource once for each distinct sprite on any Image under this object's
 * parent, inactive ones included. It clones textSource once for each listed font and shows each
 * clone with its sprite or font.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class UIPreload : MonoBehaviour {
	public GameObject imageSource;
	public GameObject textSource;
	public Font[] fonts;

	public void Execute() {
		var distinctSprites = transform.parent.GetComponentsInChildren<Image>(true)
							.Where(img => img != null).Select(img => img.sprite).Distinct();

		foreach(var sprite in distinctSprites) {
			var imageGo = Util.Clone(imageSource);
			var image = imageGo.GetComponent<Image>();
			image.sprite = sprite;

			imageGo.SetActive(true);
		}

		foreach (var font in fonts) {
			var textGo = Util.Clone(textSource);
			textGo.SetActive(true);
			Text text = textGo.GetComponent<Text>();
			text.text = "Preload";
			text.font = font;
		}
	}
}
