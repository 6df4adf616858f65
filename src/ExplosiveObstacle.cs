/*
 * A falling obstacle that blows up by itself on reaching a random height near the player. Its
 * Start coroutine fades in a red sprite and shakes it harder as it nears that height, and grows a
 * ring too. Then it spawns particles, a screen distortion and a sound. If the shield is off, it
 * kills the player or the opponent bot when either is within range. Touching the player earlier
 * kills the player, or with the shield up destroys only the obstacle.
 */
using UnityEngine;
using System.Collections;

public class ExplosiveObstacle : Entity {

    public static ExplosiveObstacle nearest;

    public SpriteRenderer visualSprite;
    public Transform explosionRing;
    public GameObject particlesPrefab;

    Color visualColor = Color.white;

    float explodeAtY;
    const float redLerpYDelta = 4;
    const float shakeForce = 0.05f;
    const float explosionRingScaleFrom = 0.001f;
    const float explosionRingScale = 0.7f;

    IEnumerator Start ()
    {
        
        StartCoroutine(PlayNearbySoundDelayed());

        StartAsMovable();

        visualColor.a = 0;
        visualSprite.color = visualColor;

        // Random.Range with int arguments returns only -1 or 0, so it explodes at the player's
        // height or one unit below.
        explodeAtY = Game.I.playerTransform.position.y + Random.Range(-1, 1);

        Vector3 pos = transform.position;

        explosionRing.localScale = Vector3.one * explosionRingScaleFrom;

        while (pos.y > explodeAtY)
        {
            // Claims the shared nearest slot once below the visible line, and the last obstacle to
            // do so in a frame keeps it.
            if(pos.y < BecameVisibleLine.y)
            {
                nearest = this;
            }

            pos = transform.position;

            // Runs from 0 when 4 or more units above explodeAtY up to 1 at it. For example, 2
            // units above gives 0.5: half alpha, half shake, and a ring scale of about 0.35.
            float redDelta = 1 - Mathf.Clamp01((pos.y - explodeAtY) / redLerpYDelta);
            visualColor.a = redDelta;
            visualSprite.color = visualColor;

            Vector3 shake = new Vector3(Random.Range(-shakeForce, shakeForce), Random.Range(-shakeForce, shakeForce), 0) * redDelta;

            visualSprite.transform.localPosition = shake;

            explosionRing.localScale = Vector3.one * Mathf.Lerp(explosionRingScaleFrom, explosionRingScale, redDelta);

            yield return null;
        }

        Instantiate(particlesPrefab, transform.position, particlesPrefab.transform.rotation);

        DropDistortion.Add(Camera.main.WorldToScreenPoint(transform.position));

        SoundPlayHelper.Play(SoundData.I.blockExplosion);

        if(!ShieldVisual.I.active)
        {
            // Searches a radius of 1.61. A player hit ends the search, while an opponent hit
            // reports the bot's death and keeps checking.
            Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, 1.61f);

            foreach(Collider2D c in hits)
            {
                if(c == PlayerShip.I.collider)
                {
                    GameCamera.I.Shake();
                    Game.I.KillPlayer();
                    break;
                }
                else if(PlayerShip.networkOpponent && c == PlayerShip.networkOpponent.collider)
                {
                    Bot.I.OnDeath();
                }
            }
        }

        Destroy(gameObject);
    }

    IEnumerator PlayNearbySoundDelayed()
    {
        yield return new WaitForSeconds(1);
        SoundPlayHelper.Play(SoundData.I.blockNearby);
    }

    public override void OnPlayerCollide()
    {
        GameCamera.I.Shake();

        // With the shield up, the obstacle bursts into particles without hurting the player.
        if (ShieldVisual.I.active)
        {
            Instantiate(particlesPrefab, transform.position, particlesPrefab.transform.rotation);

            Destroy(gameObject);

        }
        else
        {
            Game.I.KillPlayer();
        }
    }

    void Update ()
    {
        UpdateMovable();
    }
}
