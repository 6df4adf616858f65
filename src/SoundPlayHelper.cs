/*
 * Extension methods let any AudioClip be played as clip.Play(); each call forwards straight to the
 * matching static Sound method and returns its Sound.
 */
using UnityEngine;

public static class SoundPlayHelper
{
    public static Sound Play(this AudioClip clip)
    {
        return Sound.PlayOneShot(clip);
    }

    public static Sound PlayRandomPitch(this AudioClip clip, float rndForce)
    {
        return Sound.PlayOneShotRandomPitch(clip, rndForce);
    }

    public static Sound PlayLoop(this AudioClip clip)
    {
        return Sound.PlayLoop(clip);
    }
}
