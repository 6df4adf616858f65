/*
 * Tracks live nebulas and each frame turns those within five units of the player, and of the
 * network opponent after a timeout disconnect, into a pull vector toward them. Each Nebula
 * registers itself from its Start, and destroyed entries are dropped during the same pass.
 */
using System;
using UnityEngine;

public class Nebulas : MonoBehaviour {

    public static Nebulas I;

    public Vector3 gravity;
    public Vector3 gravityBot;
    private const float gravityDistance = 5;

    System.Collections.Generic.List<Nebula> nebulas = new System.Collections.Generic.List<Nebula>();

    public static int count
    {
        get { return I.nebulas.Count; }
    }

    void Awake() {
        I = this;    
    }

    public void Register(Nebula n) {
        nebulas.Add(n);
    }

    public static Nebula GetNearest(float x)
    {
        Nebula nearest = null;
        float lowestY = float.PositiveInfinity;

        foreach (var n in I.nebulas)
        {
            if (n == null) continue;
            float y = n.transform.position.y;

            // Only nebulas below BecameVisibleLine.y count, and the lowest wins; null is returned
            // when none qualify.
            if (y < BecameVisibleLine.y)
            {
                if (y < lowestY)
                {
                    nearest = n;
                    lowestY = y;
                }
            }
        }

        return nearest;
    }


    private void Update()
    {
        // Reset every frame so an empty list leaves no stale pull.
        gravity = Vector3.zero;
        gravityBot = Vector3.zero;

        if (nebulas.Count <= 0) return;
        
        nebulas.RemoveAll((Nebula n) =>
        {
            if (n == null) return true;

            Vector3 v = n.transform.position - Game.I.playerTransform.position;
            float d = v.magnitude;

            if (d < gravityDistance)
            {
                // Pull falls linearly with distance: at 2.5 units the weight is 0.5, which the 3.5
                // factor below turns into 1.75.
                gravity += v.normalized * (1 - d / gravityDistance);
            }

            if (NetworkGame.I.disconnectedByTimout)
            {
                v = n.transform.position - PlayerShip.networkOpponent.transform.position;
                d = v.magnitude;

                if (d < gravityDistance)
                {
                    gravityBot += v.normalized * (1 - d / gravityDistance);
                }
            }
            return false;
        });

        gravity *= 3.5f;
        gravityBot *= 3.5f;
    }
}
