// Plain stand-in helper for Photon, Unity Ads and Google Mobile Ads: a hidden kept object that runs their answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class Later : MonoBehaviour
{
    internal static Later me;
    List<Action> queue = new List<Action>();

    /// <summary>Runs a on the next frame (the host's reset destroys the object and its queue).</summary>
    internal static void Do(Action a)
    {
        if (me == null)
        {
            var go = new GameObject("Plugin answers");
            DontDestroyOnLoad(go);
            me = go.AddComponent<Later>();
        }
        me.queue.Add(a);
    }

    void Update()
    {
        var now = queue;
        queue = new List<Action>();
        foreach (var a in now) a();
    }
}
