/*
 * Lays out non-overlapping rectangles for gizmo preview, in the editor as well as in play mode.
 * Each frame, Update clears the list, seeds Random with 0 and tries to place steps unit squares.
 * AddQuad pushes each new square upward past any square it overlaps and drops it if it ends above
 * upperLimit. OnDrawGizmos draws the result.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class RandomRect : MonoBehaviour
{
    public class Quad
    {
        public Rect rect;

        public Quad(Rect _rect)
        {
            rect = _rect;
        }

        /// <summary>
        /// Treats pos as the centre: pos (3, 0.5) with size (1, 1) gives Rect(2.5, 0, 1, 1).
        /// </summary>
        public static Rect RectFromPosScale(Vector3 pos, Vector3 size)
        {
            var halfSize = size / 2f;
            var res = new Rect(pos.x - halfSize.x, pos.y - halfSize.y, size.x, size.y);
            return res;
        }

        public void DebugDraw()
        {
            Vector3 pos;
            pos = new Vector3();
            pos.x = rect.x + rect.width / 2;
            pos.y = rect.y + rect.height / 2;

            var scale = Vector3.one;
            scale.x = rect.width;
            scale.y = rect.height;

            // Drawn at 80 % size so rectangles that touch still show apart.
            Gizmos.DrawWireCube(pos, scale * .8f);
        }
    }

    /// <summary>
    /// A rectangle whose final y is above this is dropped.
    /// </summary>
    public float upperLimit;
    public float lowerLimit;

    List<Quad> quads = new List<Quad>();

    /// <summary>
    /// Number of squares tried per frame.
    /// </summary>
    [Range(0, 100)]
    public int steps = 10;

    public RandomRect()
    {
    }

    public void AddQuad(Vector3 pos, Vector3 scale)
    {
        var quad = Quad.RectFromPosScale(pos, scale);

        bool overlaps = false;
        // Up to 1000 passes. The first overlap found moves the rectangle and restarts the scan
        // from the first placed one.
        for (int i = 0; i < 1000; ++i)
        {
            overlaps = false;
            foreach (var p in quads)
            {
                if (p.rect.Overlaps(quad))
                {
                    // Sets the bottom to the other's bottom plus its own height plus 0–1. For
                    // example, other at y 0 with height 1 gives a new y between 1 and 2.
                    quad.y = p.rect.y + quad.height + Random.value;
                    overlaps = true;
                    break;
                }
            }
            if (!overlaps)
                break;
        }
        // Only the final y is tested against the limit.
        if (quad.y > upperLimit)
            return;
        quads.Add(new Quad(quad));
    }

    // Update is called once per frame
    void Update()
    {
        quads.Clear();
        // A fixed seed keeps the layout identical from frame to frame; the generator's state is
        // put back afterwards, so other scripts' randomness goes on.
        var state = Random.state;
        Random.InitState(0);

        var scale = Vector3.one * .2f;
        for (int i = 0; i < steps; ++i)
        {
            var pos = Vector3.zero;
            // Centres fall in x 0–10 and y 0–1.
            pos.x = Random.value * 10f;
            pos.y = Random.value * 1f;
            AddQuad(pos, Vector3.one);
        }
        Random.state = state;
    }

    private void OnDrawGizmos()
    {
        foreach (var q in quads)
            q.DebugDraw();
    }
}
