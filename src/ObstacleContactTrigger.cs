using UnityEngine;

/// <summary>
/// Forwards player and bot contacts from this collider to its parent entity.
/// </summary>
public class ObstacleContactTrigger : Entity
{
    public Entity parent;

    public override void OnPlayerCollide()
    {
        parent.OnPlayerCollide();
    }

    public override void OnBotCollide()
    {
        parent.OnBotCollide();
    }
}
