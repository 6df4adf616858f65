/*
 * A pickup that moves with the world and acts on contact. Coins add to the saved total and the
 * per-level count. A shield activates the player's shield, or the opponent's shield on contact
 * with the bot. Init must run first so that data is set.
 */
using UnityEngine;

public class Collectable : Entity
{
	public Transform		outerEffect;
	public SpriteRenderer	visualSprite;
	public CollectableData	data;

	public void Init(CollectableData _data)
	{
		this.data = _data;

		switch (data.type)
		{
		case CollectableData.Type.Coins:
			// Sprite and value follow the level: level 3 gives index 2 and count 3, capped at the
			// last sprite.
			int lvl = Mathf.Clamp(Game.I.level - 1, 0, data.sprites.Length - 1);
			count = lvl + 1;
			visualSprite.sprite = data.sprites[lvl];
			break;
		}
	}

	int count = 1;
	/// <summary>
	/// All coin pickups share one sound, which is replayed rather than started again.
	/// </summary>
	static Sound coinsSound;
	public override void OnPlayerCollide()
	{
		switch (data.type)
		{
		case CollectableData.Type.Coins:
			if (coinsSound != null)
			{
				coinsSound.Replay();
			}
			else
			{
				coinsSound = SoundPlayHelper.Play(SoundData.I.coin);
			}
			// Saved coins gain ten times the count in X100Mode, while the per-level tally gains
			// the plain count.
			Shared.data.coins += count * (X100Mode.active ? 10 : 1);
			Game.I.coinsCollectedPerLevel += count;
			CoinIcon.I.Jump();
			Instantiate(Game.I.coinsCollectParticles, PlayerShip.I.transform.position, Quaternion.identity);
			break;

		case CollectableData.Type.Shield:
			ShieldVisual.I.Activate();
			break;
		}

		Destroy(gameObject);
	}

	public override void OnBotCollide()
	{
		// Only a Shield pickup affects the bot, and only when its shield is off. The pickup is not
		// destroyed here.
		if (data.type == CollectableData.Type.Shield)
		if (!OpponentShield.I.active)
		{
			OpponentShield.I.Activate();
		}
	}

	void Start ()
	{
		StartAsMovable();
	}
	
	void Update ()
	{
		outerEffect.Rotate(Vector3.back, Time.deltaTime * 400);
		UpdateMovable();
	}
}
