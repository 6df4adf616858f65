/*
 * UI particle effect. Emit clones the source count times, gives each clone a random life, size,
 * direction, speed and spin, and then hides the source. Update moves, turns and fades the live
 * clones and destroys expired ones. Once an emission has fully ended, it destroys this object.
 * Pressing W also emits.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIParticles : MonoBehaviour {
	public GameObject source;
	public int count = 10;
	public float lifeMin = 2;
	public float lifeMax = 5;
	public float rotateMin = 1;
	public float rotateMax = 10;
	public float speedMin = 2;
	public float speedMax = 2;
	public float sizeRandomize;
	public float startPositionRandomize;
	public AnimationCurve alphaCurve;
	public AnimationCurve speedCurve;
	
	bool destroyOnEmpty;

	class Item {
		public RectTransform rtform;
		public Vector2 dir;
		public float rot;
		public float life;
		public float initialLife;
		public Image image;
	}

	List<Item> items = new List<Item>();

	void Start () {
	
	}

	public void Emit() {
		for (int i = 0; i < count; i++) {
			var cp = Util.Clone(source);

			Item item = new Item();

			item.rtform = cp.transform as RectTransform;
			item.image = cp.GetComponent<Image>();
			item.life = Random.Range(lifeMin, lifeMax);
			item.initialLife = item.life;

			item.rtform.localScale *= 1 + Random.value * sizeRandomize;

			// A random vector in the unit square is normalized to a direction and then scaled to a
			// speed between speedMin and speedMax.
			item.dir = new Vector2(Random.value-0.5f, Random.value-0.5f).normalized * Random.Range(speedMin, speedMax);

			item.rot = Random.Range(rotateMin, rotateMax) * (Random.value < 0.5f ? 1 : -1);

			cp.SetActive(true);

			items.Add(item);
		}

		source.SetActive(false);

		destroyOnEmpty = true;
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.W)) {
			Emit();
		}

		items.RemoveAll(p => {
			if (p.life > 0) {
				p.life -= Time.deltaTime;

				// This runs from 1 at birth to 0 at death. For example, 1 second left of 4 gives
				// 0.25 for speedCurve and 0.75 for alphaCurve.
				float lifeFactor = p.life / p.initialLife;

				p.rtform.anchoredPosition += p.dir * Time.deltaTime * speedCurve.Evaluate(lifeFactor);

				p.rtform.localRotation *= Quaternion.AngleAxis(p.rot, Vector3.forward);

				var c = p.image.color;
				c.a = alphaCurve.Evaluate(1-lifeFactor);
				p.image.color = c;

				return false;
			} else {
				Destroy(p.rtform.gameObject);
				return true;
			}
		});

		if (destroyOnEmpty && items.Count == 0) {
			Destroy(gameObject);
		}
	}
}
