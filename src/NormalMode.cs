/*
 * Runs the normal warp phase: clears the global _WarpMode and mirror mode, and tries to place
 * obstacles each frame for a level-scaled time or while the UFO is active. It then waits until no
 * obstacles remain.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "NormalMode", menuName = "Game/NormalMode")]
public class NormalMode : WarpMode
{
    public ObstacleData obstackle;

    public override IEnumerator UpdateLoop()
    {
        Shader.SetGlobalFloat("_WarpMode", 0);
        Game.I.mirrorMode = false;

        var time = consts.normalModeTime +
                  (Game.I.level-1) * consts.normalModeTimeAddPerLevel;

        while (time > 0 || UFO.I.isActive)
        {
            time -= Time.deltaTime;
            obstackle.TryPlace();
            yield return null;
        }

        while (!Obstackles.I.IsEmpty())
        {
            yield return null;
        }
    }
}
