/*
 * Shield for the player ship: registers itself as the singleton, reports activation to NetworkGame
 * when online, and follows the ship every LateUpdate.
 */
using UnityEngine;

public class ShieldVisual : Shield
{
    public static ShieldVisual I;

    public override void OnAwake()
    {
        I = this;
    }

    public override void OnActivate()
    {
        if (Game.I.onlineMode)
        {
            NetworkGame.ActivateShield();
        }
    }

    public override void UpdatePosition()
    {
        if (PlayerShip.I)
        {
            transform.position = PlayerShip.I.transform.position;
        }
    }
}
