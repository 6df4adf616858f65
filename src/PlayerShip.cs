using UnityEngine;

public class PlayerShip : MonoBehaviour
{
	public static PlayerShip I;

	public enum InitMode
    {
		Player,
		Opponent,
		Bot
    }

	public static PlayerShip networkOpponent;

	public string shipNameForAnalytics;
	public GameObject visual;
	public int lifes;
	float blinkTime;
	[System.NonSerialized]
	public Collider2D collider;


	void Awake()
	{
		collider = GetComponent<Collider2D>();
	}


	public static PlayerShip Load(int id)
	{
		// Prefabs are looked up by index under Resources; for example, id 2 loads
		// Ships/PlayerShip2.
		GameObject prefab = Resources.Load("Ships/PlayerShip" + id) as GameObject;
		GameObject go = Instantiate(prefab);
		return go.GetComponent<PlayerShip>();
	}


	public void Initialize(InitMode initMode = InitMode.Player)
	{
		if (initMode != InitMode.Player)
        {
			SetTrailsAlpha(0f);

			transform.position = DuelStart.I.oppHex.transform.parent.position;
			networkOpponent = this;

			// An opponent loses its collider and cannot collide at all. A bot keeps its collider
			// as a trigger, so its contacts arrive through OnTriggerEnter2D and are reported as
			// bot hits.
			if (initMode == InitMode.Opponent)
			{
				Destroy(GetComponent<Collider2D>());
			}
			else
            {
				Collider2D collider = GetComponent<Collider2D>();
				collider.isTrigger = true;
            }


			Destroy(GetComponent<Rigidbody2D>());

			SpriteRenderer[] sprites = visual.GetComponentsInChildren<SpriteRenderer>(true);
			
			foreach (SpriteRenderer sr in sprites)
            {
				Color c = sr.color;
				// Non-player ships are drawn at 20% opacity.
				c.a = 0.2f;
				sr.color = c;
            }
        }
		else
        {
			I = this;

			if (GoogleAnalytics.I)
			{
				GoogleAnalytics.I.LogEvent("Ship in level", shipNameForAnalytics, shipNameForAnalytics, Game.I.currentShipId);
				GoogleAnalytics.I.DispatchHits();
			}
		}
		
	}


	void OnTriggerEnter2D(Collider2D other)
	{
		Entity entity = other.GetComponent<Entity>();

		if (entity != null)
		{
			if (this == networkOpponent)
				entity.OnBotCollide();
			else
				entity.OnPlayerCollide();
		}
	}


	void OnCollisionEnter2D(Collision2D other)
	{
		Entity entity = other.collider.GetComponent<Entity>();

		if (entity != null)
		{
			if (this == networkOpponent)
				entity.OnBotCollide();
			else
				entity.OnPlayerCollide();
		}
	}


	public void Blink()
	{
		blinkTime = 8f;
	}


	public void SetTrailsAlpha(float alpha)
	{
		var particles = GetComponentsInChildren<ParticleSystem>(true);

		foreach (var ps in particles)
        {
			// An alpha of 0 turns the particle objects off; any other value turns them back on
			// before their start alpha is set.
			if (alpha == 0f)
				ps.gameObject.SetActive(false);
			else if (!ps.gameObject.activeSelf)
				ps.gameObject.SetActive(true);

			var col = ps.startColor;
			col.a = alpha;
			ps.startColor = col;
        }

		var trails = GetComponentsInChildren<PlayerTrailFire>();

		foreach (var trail in trails)
		{
			trail.mainColor.a = alpha;
		}
	}


	public bool isBlink
    {
        get
        {
			return blinkTime > 0f;
        }
    }


	void Update()
	{
		if (blinkTime > 0f)
		{
			// Starting from 8 and falling by 4 per second, blinking lasts two seconds. The ship
			// shows while the fractional part is above 0.5 (7.7 is visible, 7.3 is hidden), so it
			// switches every eighth of a second.
			blinkTime -= Time.deltaTime * 4f;

			bool visible = (blinkTime - (int)blinkTime > .5f);
			visual.SetActive(visible);

			if (blinkTime <= 0f)
				visual.SetActive(true);
		}
	}
}
