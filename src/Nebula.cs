/*
 * A hazard that spawns a few coins around itself and moves until it passes below the player's
 * height, then holds still for four seconds before moving on. The coins are parented to a spinning
 * visual so they circle with it. Touching the player kills them, and with controls enabled a ship
 * copy is shown spiralling in.
 */
using System.Collections;
using UnityEngine;

public class Nebula : Entity
{
    public Transform nebulaVisual;
    
    private System.Collections.Generic.List<Collectable> attachedLoot = new System.Collections.Generic.List<Collectable>();
    
    private IEnumerator Start()
    {
        // Integer Random.Range excludes the upper bound, giving 2 to 4 coins; with 3, angleStep is
        // 120 and coin 1 lands 90 to 150 degrees round, 1 to 2 units out.
        int lootCount = UnityEngine.Random.Range(2, 5);
        float angleStep = 360f / lootCount;
        for (int j = 0; j < lootCount; j++)
        {
            Vector3 pos = transform.position;
            pos += Quaternion.AngleAxis(angleStep * j + UnityEngine.Random.Range(-angleStep / 4f, angleStep / 4f), Vector3.forward) * Vector3.up * UnityEngine.Random.Range(1f, 2f);
            var loot = Game.I.data.coins.SpawnNebula(pos);
            attachedLoot.Add(loot.GetComponent<Collectable>());
            Rigidbody2D lootBody = loot.GetComponent<Rigidbody2D>();
            // Kinematic bodies are carried by the parent's rotation rather than simulated.
            lootBody.isKinematic = true;
            lootBody.sleepMode = RigidbodySleepMode2D.StartAsleep;
            lootBody.interpolation = RigidbodyInterpolation2D.None;
            loot.transform.parent = nebulaVisual;
        }

        Nebulas.I.Register(this);
        
        StartAsMovable();

        // Player height is sampled once, so the pause happens where the player stood at spawn.
        float playerY = Game.I.playerTransform.position.y;
        while (transform.position.y > playerY)
        {
            yield return null;
        }
        Vector2 vel = body.velocity;
        body.velocity = Vector2.zero;
        yield return new WaitForSeconds(4);
        body.velocity = vel;
    }

    void Update()
    {
        nebulaVisual.Rotate(Vector3.back, Time.deltaTime * 120);
        UpdateMovable();
    }
    
    public override void OnPlayerCollide()
    {
        if (Game.I.controlsEnabled)
        {
            StartCoroutine(PlayerDeathVisual());
        }
        Game.I.KillPlayerNebula();
    }

    public override void OnBotCollide()
    {
        Bot.I.OnDeath();
    }

    System.Collections.IEnumerator PlayerDeathVisual()
    {
        GameObject visual = Instantiate(PlayerShip.I.visual, PlayerShip.I.visual.transform.position, PlayerShip.I.visual.transform.rotation);
        visual.transform.SetParent(transform, true);

        Vector3 dir = transform.position - visual.transform.position;
        float startDist = dir.magnitude;
        Vector3 scale = visual.transform.localScale;

        // The copy closes a 4 * deltaTime share of the gap each frame and shrinks in proportion,
        // so at half the starting distance it is at half scale; a zero startDist hits the 0.01
        // break before dividing.
        for (int i = 0; i < 10000; i++)
        {
            dir = transform.position - visual.transform.position;
            float dist = dir.magnitude;

            if (dist < 0.01f)
            {
                break;
            }

            visual.transform.position = Vector3.Lerp(visual.transform.position, transform.position, Time.deltaTime * 4);
            visual.transform.localScale = Vector3.Lerp(Vector3.zero, scale, dist / startDist);
            visual.transform.Rotate(Vector3.forward, Time.deltaTime * 400);

            yield return null;
        }

        DropDistortion.Add(Camera.main.WorldToScreenPoint(visual.transform.position));

        Destroy(visual);
    }
}
