/*
 * Moves a pulsar down the screen in an endless loop. It starts at the obstacle spawn line at a
 * random x within the screen's width and falls at a tenth of the game's full speed, spinning 400°
 * per second about the up axis. When it passes the destroy line, it starts over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pulsar : MonoBehaviour
{
    public Transform pulsarRoot;
    public Transform pulsar;

    IEnumerator Start()
    {
        while (true)
        {
            var pos = Game.I.obstacleSpawnLine.transform.position;
            var side = Game.GetDistanceToScreenSide();
            pos.x = Random.Range(-side, side);
            pulsarRoot.transform.position = pos;
            while (pos.y > ObstacleDestroyLine.I.transform.position.y)
            {
                pos.y -= Game.I.fullSpeed * Time.deltaTime * .1f;
                pulsarRoot.transform.position = pos;
                pulsar.transform.rotation *= Quaternion.AngleAxis(Time.deltaTime * 400, Vector3.up);
                yield return null;
            }
            yield return null;
        }

    }
}
