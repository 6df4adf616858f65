/*
 * Adds timed ripple distortions to the camera image. Add reaches the single instance stored in
 * Awake and queues a pass; Update ages every pass, drops finished ones and disables the component
 * when none remain. OnRenderImage applies each pass's shader parameters through the material.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropDistortion : MonoBehaviour
{
    public class Pass
    {
        public Vector2 pos;
        public float life;

        public bool Update()
        {
            // Life rises from 0 to 1 over one second of frame time, and the pass reports itself
            // done once it is clamped to exactly 1.
            life = Mathf.Clamp(life + Time.deltaTime, 0, 1);
            return life == 1;
        }

        public void SetMaterial(Material mat)
        {
            mat.SetVector("_ScreenPos", pos);
            mat.SetFloat("_Life", life * 4);
            // Force ramps up over the first 1/40 of life and then fades out linearly, e.g. at life
            // 0.5 it is 0.5 * 0.2 * 1 = 0.1.
            mat.SetFloat("_Force", (1 - life) * 0.2f * Mathf.Clamp01(life * 40));
        }
    }

    public static DropDistortion I;
    public Material mat;
    private List<Pass> passes = new List<Pass>();

    void Awake()
    {
        I = this;
    }

    void Update()
    {
        passes.RemoveAll(p => p.Update());
        if(passes.Count == 0)
            enabled = false;
    }

    public static void Add(Vector2 screenCoords)
    {
        if (I == null)
        {
            Debug.LogError("You must to add DropDistortion component on main camera!");
            return;
        }
        I.AddPass(screenCoords);
    }

    private void AddPass(Vector2 screenCoords)
    {
        enabled = true;
        Pass p = new Pass();
        p.pos = screenCoords;
        // Flips y to run top-down, then divides both axes by the height, so on a 1920x1080 screen
        // x runs from 0 to about 1.78.
        p.pos.y = Screen.height - p.pos.y;
        p.pos.x /= Screen.height;
        p.pos.y /= Screen.height;

        passes.Add(p);
    }

    void OnRenderImage(RenderTexture _src, RenderTexture _dst)
    {
        if (passes.Count > 0)
        {
            if (passes.Count == 1)
            {
                passes[0].SetMaterial(mat);
                Graphics.Blit(_src, _dst, mat);
            }
            else
            {
                // With several passes, two temporary textures alternate so each pass distorts the
                // previous result; after every swap rt1 holds the latest image.
                RenderTexture rt1 = RenderTexture.GetTemporary(_src.width, _src.height);
                RenderTexture rt2 = RenderTexture.GetTemporary(_src.width, _src.height);
                Graphics.Blit(_src, rt1);
                foreach (var pass in passes)
                {
                    pass.SetMaterial(mat);
                    Graphics.Blit(rt1, rt2, mat);
                    RenderTexture temp = rt1;
                    rt1 = rt2;
                    rt2 = temp;
                }
                Graphics.Blit(rt1, _dst);
                RenderTexture.ReleaseTemporary(rt1);
                RenderTexture.ReleaseTemporary(rt2);
            }
        }
        else
        Graphics.Blit(_src, _dst);
    }
}
