/*
 * Drives one obstacle's look and contact rules. Start picks a sprite from its data and either
 * enables warp-mode blinking or paints non-solid obstacles black. Update then runs the chosen
 * blink step and the movable update. Contact with another collider on the same layer fades the
 * obstacle out. Contact with the player or bot kills them unless a shield is active. In that case
 * the obstacle itself is destroyed, or is knocked away if it is solid.
 */
using System;
using System.Collections;
using UnityEngine;

public class Obstacle : Entity
{
    public ObstacleData data;
    public SpriteRenderer visualSprite;
    float blinkCycleTime;
    Action UpdateBlinkAction;
    private bool alreadyDestroyed;

    private static void EmptyMethod()
    {}

    void Start()
    {
        // This is set before anything else so that Update never calls a null delegate.
        UpdateBlinkAction = EmptyMethod;

        if (transform.parent == null)
        {
            StartAsMovable();
        }

        Sprite sprite = data.GetVisualSprite();

        if(sprite != null)
            visualSprite.sprite = sprite;

        // The random start phase keeps warp obstacles from blinking in step.
        if(Game.I.warpMode && data.changeSpritesInWarp)
        {
            blinkCycleTime = UnityEngine.Random.value;
            UpdateBlinkAction = UpdateBlink;
        }
            
        else
        {
            var col = GetComponent<Collider2D>();
            // Trigger-only and colliderless obstacles are drawn black outside warp mode.
            if (col == null || col.isTrigger)
                visualSprite.color = Color.black;
        }
        
          

        AfterStart();
    }

    /// <summary>
    /// The static field is shared by every obstacle, so a new contact sound stops the previous one
    /// before it plays.
    /// </summary>
    static Sound pushableContactSound = null;

    protected virtual void AfterStart()
    {}

    public void MakeHidden()
    {
        gameObject.layer = 0;
        visualSprite.gameObject.SetActive(false);
    }

    public override void OnPathCleanerCollide()
    {
        Destroy(gameObject);
    }

    IEnumerator FadeAlphaAndDestroy()
    {
        float life = 3;
        var color = visualSprite.color;
        while (life > 0)
        {
            life -= Time.deltaTime;
            // Alpha equals the remaining life, so the sprite fades out over the last of the three
            // seconds.
            if (life<1)
            {
                color.a = life;
                visualSprite.color = color;
            }
            yield return null;
        }
        Destroy(gameObject);
    }


    private void OnCollisionEnter2D(Collision2D other)
    {
        if (!alreadyDestroyed)
        {
            // alreadyDestroyed blocks repeat fades and, through OnBotCollide, bot deaths.
            if(other.collider.gameObject.layer == gameObject.layer)
            {
                StartCoroutine(FadeAlphaAndDestroy());
                alreadyDestroyed = true;
            }

            var col = GetComponent<Collider2D>();
            bool isCollider = col != null && !col.isTrigger;

            if (isCollider)
            {
                if (pushableContactSound != null)
                    pushableContactSound.Destroy();
                pushableContactSound = SoundPlayHelper.Play(SoundData.I.blackHole);
            }
            
        }
        
    }

    public override void OnPlayerCollide()
    {
        if (ShieldVisual.I.active)
        {
            var col = GetComponent<Collider2D>();
            bool isCollider = col != null && !col.isTrigger;

            if(isCollider)
            {
                GameCamera.I.Shake();
                body.AddForce(Vector2.up * Game.I.worldData.consts.GetFullSpeed() * 40);
                // A solid obstacle is pushed upward and lingers three seconds; a trigger obstacle
                // explodes at once.
                Destroy(gameObject, 3);
            }
            else
            {
                GameCamera.I.Shake();
                SoundPlayHelper.Play(SoundData.I.collision);
                ExplosionParticles.Spawn(transform.position);
                Destroy(gameObject);
            }
            
        }
        else
        {
            SoundPlayHelper.Play(SoundData.I.death);
            GameCamera.I.Shake();
            Game.I.KillPlayer();
        }
    }

    public override void OnBotCollide()
    {
        if (!alreadyDestroyed && !OpponentShield.I.active)
            Bot.I.OnDeath();
    }

    void UpdateBlink()
    {
        // The phase gains 2 per second, so it wraps every half second.
        blinkCycleTime += Time.deltaTime * 2;
        if(blinkCycleTime > 1)
        {
            blinkCycleTime--;
            var spr = visualSprite.sprite;
            // Up to five draws are made to find a sprite that differs from the current one, and
            // the sprite stays unchanged if none differs.
            for(int i=0; i<5; i++)
            {
                var ns = data.GetVisualSprite();
                if(ns != spr)
                {
                    visualSprite.sprite = ns;
                    break;
                }
            }
        }

        if (Shared.options.epilepsyMode)
            visualSprite.color = Color.black;
        else
            visualSprite.color = Color.white * Mathf.Cos(blinkCycleTime*Mathf.PI/180f*360f);
    }


    void Update()
    {
        UpdateBlinkAction();

        UpdateMovable();
    }

    public override bool OnPathClenerCollideSpawnLoot()
    {
        return true;
    }
}
