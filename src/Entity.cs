/*
 * Base for objects that scroll down the screen. A dynamic body is given a downward velocity at the
 * game's full speed, the object is destroyed once below the destroy line, and subclasses override
 * the empty collision hooks.
 */
using UnityEngine;

public class Entity : MonoBehaviour {

    protected Rigidbody2D body;
	
	public void StartAsMovable ()
    {
        body = GetComponent<Rigidbody2D>();

        if (!body.isKinematic)
            body.velocity = new Vector2(0, -Game.I.GetFullSpeed());
	}
	
	public void UpdateMovable ()
    {
        if (transform.position.y < ObstacleDestroyLine.I.transform.position.y)
        {
            Destroy(gameObject);
        }
	}

    public virtual void OnPathCleanerCollide()
    {

    }

    public virtual bool OnPathClenerCollideSpawnLoot()
    {
        return false;
    }

    public virtual void OnPlayerCollide()
    {

    }

    public virtual void OnBotCollide()
    {

    }
}
