/*
 * A timed shield. Activate, or pressing E, plays a sound, spawns particles and gives the shield 10
 * s of life. A coroutine started in Start counts the time down, blinks the sprite for the last 2
 * s, and ends the shield early if the parent is no longer active. Subclasses add behaviour through
 * OnAwake, OnActivate, UpdatePosition and IsParentActive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shield : MonoBehaviour
{
    public SpriteRenderer sprite;

    /// <summary>
    /// Seconds left; set only by Activate.
    /// </summary>
    protected float lifeTime;
    protected float warningBlinkTime;

    public bool active;

    private void Awake()
    {
        OnAwake();
        sprite.enabled = false;
    }

    public virtual void OnAwake()
    { }

    /// <summary>
    /// Calling this while the shield is on resets it to a full 10 s.
    /// </summary>
    public void Activate()
    {
        SoundPlayHelper.Play(SoundData.I.shield);

        Instantiate(Game.I.shieldCollectParticles, transform.position, Quaternion.identity);

        sprite.enabled = true;

        lifeTime = 10;
        warningBlinkTime = 2f;

        active = true;

        OnActivate();
    }

    public virtual void OnActivate()
    { }

    public virtual bool IsParentActive()
    {
        return PlayerShip.I.gameObject.activeSelf;
    }

    IEnumerator Start()
    {
        while (true)
        {
            while (!active)
                yield return null;
            sprite.enabled = true;
            if (lifeTime > 0)
            {
                while (lifeTime > 0)
                {
                    // If the parent becomes inactive, the shield switches off at once.
                    if (!IsParentActive())
                        break;
                    lifeTime -= Time.deltaTime;
                    // Below 2 s the sprite toggles every 0.1 s. The waited 0.1 s is subtracted by
                    // hand because deltaTime covered only one frame.
                    if (lifeTime < warningBlinkTime)
                    {
                        sprite.enabled = !sprite.enabled;
                        yield return new WaitForSeconds(.1f);
                        lifeTime -= .1f;
                    }
                    yield return null;
                }
                sprite.enabled = false;
                active = false;
            }
            yield return null;
        }
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            Activate();
        }
        UpdatePosition();
    }

    public virtual void UpdatePosition()
    { }
}
