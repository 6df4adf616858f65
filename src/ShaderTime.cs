/*
 * Publishes eight ramps to shaders as _Time0 and _Time1. Each is the fractional part of Time.time
 * at its own rate, rising from 0 to 1 and wrapping.
 */
using UnityEngine;

public class ShaderTime : MonoBehaviour
{
    Vector4 time0;
    Vector4 time1;

    /// <summary>
    /// Keeps only the fraction: time 12.7 at scale 0.8 gives 10.16, stored as 0.16.
    /// </summary>
    void SetTime(ref float v, float scale)
    {
        var t = Time.time * scale;
        t -= (int)t;
        v = t;
    }

    private void Update()
    {
        SetTime(ref time0.x, 1f);
        SetTime(ref time0.y, .8f);
        SetTime(ref time0.z, 2f);
        SetTime(ref time0.w, 1.6f);

        SetTime(ref time1.x, .02f);
        SetTime(ref time1.y, .04f);
        SetTime(ref time1.z, .10f);
        SetTime(ref time1.w, .20f);

        Shader.SetGlobalVector("_Time0", time0);
        Shader.SetGlobalVector("_Time1", time1);
    }
}
