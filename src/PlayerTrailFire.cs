/*
 * Draws a fading trail behind the object. A coroutine records the object's position every 0.05 s
 * as a point with life 1. Each frame, Update ages every point so it expires after 0.25 s and moves
 * it down at 4 units/s. RebuildMesh then turns the surviving points into a strip of quads, from
 * the object back to the oldest point, in a mesh on a separate "_Trail" GameObject. OnEnable and
 * OnDisable start and stop the sampling and show and hide that object along with this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTrailFire : MonoBehaviour
{
    /// <summary>
    /// Units per second each point falls, so a point drops about 1 unit over its 0.25 s lifetime.
    /// </summary>
    private const float speed = 4f;
    /// <summary>
    /// Seconds a point lives: Update subtracts deltaTime / life from each point's life, so life
    /// runs from 1 to 0 in 0.25 s.
    /// </summary>
    private const float life = .25f;
    /// <summary>
    /// A point every 0.05 s with a 0.25 s lifetime keeps about five points alive at once.
    /// </summary>
    private const float interval = .05f;

    public Material material;
    public Color mainColor = Color.white;
    /// <summary>
    /// Evaluated at a point's life (1 when new, near 0 when expiring). The result is the Lerp
    /// weight that pulls the point's x toward the object's current x; a value of 1 puts the point
    /// directly under the object.
    /// </summary>
    public AnimationCurve selfXBlendCurve;
    public SpriteRenderer visual;

    /// <summary>
    /// One sampled position and its remaining life, which starts at 1 and is removed once it falls
    /// below 0.
    /// </summary>
    public class Point
    {
        public Vector3 pos;
        public float life = 1f;
    }

    /// <summary>
    /// Oldest first, because new points are appended; drawing walks the list backwards.
    /// </summary>
    List<Point> points = new List<Point>();
    Mesh mesh;
    /// <summary>
    /// Created with the mesh on first RebuildMesh; null until then, which is why OnEnable and
    /// OnDisable check it.
    /// </summary>
    GameObject trailObject;
    Coroutine updateRoutine;

    void Start()
    {
    }

    /// <summary>
    /// Runs for as long as the component is enabled. The first point comes after one interval, not
    /// at once.
    /// </summary>
    IEnumerator UpdateCoroutine()
    {
        var delay = new WaitForSeconds(interval);
        while (true)
        {
            yield return delay;
            var p = new Point();
            p.pos = transform.position;
            points.Add(p);
        }
    }

    private void OnEnable()
    {
        // OnDisable stops this routine, so each enable starts a fresh one. The points list is kept
        // and resumes aging once Update runs again.
        updateRoutine = StartCoroutine(UpdateCoroutine());
        if (trailObject != null)
            trailObject.SetActive(true);
    }

    private void OnDisable()
    {
        if (updateRoutine != null)
            StopCoroutine(updateRoutine);
        if (trailObject != null)
            trailObject.SetActive(false);
    }

    void OnDrawGizmos()
    {
        foreach (var p in points)
            Gizmos.DrawWireCube(p.pos, Vector3.one * .1f);
    }

    /// <summary>
    /// Draws the same strip as RebuildMesh in immediate mode, with GL triangles and material pass
    /// 0. It skips any camera whose culling mask leaves out this object's layer.
    /// </summary>
    void OnRenderObject_()
    {
        if ((Camera.current.cullingMask & (1 << gameObject.layer)) == 0)
            return;

        if (points.Count == 0)
            return;
        material.SetPass(0);
        float size = transform.localScale.x * .5f;
        GL.Begin(GL.TRIANGLES);

        float selfX = transform.position.x;
        Vector3 prevPos = transform.position;
        Color prevColor = Color.white;
        Color col = Color.white;
        Vector2 prevUv = Vector2.zero;
        float prevLife = 1f;
        GL.Color(mainColor);

        for (int i = points.Count - 1; i >= 0; --i)
        {
            Vector3 pos = points[i].pos;
            float life = points[i].life;

            pos.x = Mathf.Lerp(pos.x, selfX, selfXBlendCurve.Evaluate(life));

            col.a = life;

            var a = new Vector3(prevPos.x - size, prevPos.y);
            var b = new Vector3(prevPos.x + size, prevPos.y);
            var c = new Vector3(pos.x + size, pos.y);
            var d = new Vector3(pos.x - size, pos.y);

            var uvA = new Vector2(0, prevLife);
            var uvB = new Vector2(1, prevLife);
            var uvC = new Vector2(1, life);
            var uvD = new Vector2(0, life);

            GL.TexCoord(uvA);
            GL.Vertex(a);
            GL.TexCoord(uvB);
            GL.Vertex(b);
            GL.TexCoord(uvC);
            GL.Vertex(c);
            GL.TexCoord(uvC);
            GL.Vertex(c);
            GL.TexCoord(uvD);
            GL.Vertex(d);
            GL.TexCoord(uvA);
            GL.Vertex(a);

            prevPos = pos;
            prevColor.a = life;
            prevLife = life;
        }

        GL.End();
    }

    void Update()
    {
        // At 60 fps, deltaTime 0.0167 takes 0.0667 off life each frame, so a point expires after
        // about 15 frames, and it falls 0.0667 units per frame.
        float lifeDeltaTime = Time.deltaTime / life;
        float speedDeltaTime = speed * Time.deltaTime;
        // Aging, falling and expiry happen in one pass; a point whose life drops below 0 is
        // removed before it moves.
        points.RemoveAll(p =>
        {
            p.life -= lifeDeltaTime;
            if (p.life < 0) return true;
            p.pos.y -= speedDeltaTime;
            return false;
        });

        RebuildMesh();
    }

    /// <summary>
    /// Rebuilds the whole mesh on each call, with four vertices and six triangle indices per point.
    /// For example, 5 points give 20 vertices and 30 indices.
    /// </summary>
    void RebuildMesh()
    {
        // Mesh and holder object are made together once. MarkDynamic suits a mesh rewritten every
        // frame. The holder is a new root object at the origin, so vertices built from world
        // positions appear in world space.
        if (mesh == null)
        {
            mesh = new Mesh();
            mesh.MarkDynamic();

            trailObject = new GameObject("_Trail");
            var meshf = trailObject.AddComponent<MeshFilter>();
            meshf.sharedMesh = mesh;
            var meshr = trailObject.AddComponent<MeshRenderer>();
            meshr.sharedMaterial = material;
        }

        var quads = new List<Quad>();

        var vertices = new Vector3[points.Count * 4];
        var uv = new Vector2[points.Count * 4];
        var colors = new Color[points.Count * 4];
        var triangles = new int[points.Count * 6];

        // Every vertex takes mainColor unchanged.
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = mainColor;
        }

        // Trail width equals localScale.x: each edge sits half of it to either side of the centre
        // x.
        var size = transform.localScale.x * .5f;
        var selfX = transform.position.x;
        // The newest quad starts at the object itself, so the strip stays joined to it between
        // samples.
        var prevPos = transform.position;
        var prevColor = Color.white;
        var col = Color.white;
        var prevUv = Vector2.zero;
        float prevLife = 1f;

        int chunkIndex = 0;
        int itrIndex = 0;

        // Walks from newest to oldest. Each quad spans from the previous centre (corners a, b) to
        // this point (corners d, c), so the quads chain without gaps.
        for (int i = points.Count - 1; i >= 0; --i) {
            Vector3 pos = points[i].pos;
            float life = points[i].life;

            // If the curve gives 1 at life 1, a fresh point sits exactly at selfX; where it gives
            // 0, the point keeps its sampled x.
            pos.x = Mathf.Lerp(pos.x, selfX, selfXBlendCurve.Evaluate(life));

            col.a = life;

            var a = new Vector3(prevPos.x - size, prevPos.y);
            var b = new Vector3(prevPos.x + size, prevPos.y);
            var c = new Vector3(pos.x + size, pos.y);
            var d = new Vector3(pos.x - size, pos.y);

            // v runs from prevLife to life, so it goes from 1 at the object toward 0 at the
            // expiring end. u runs from 0 on the left edge to 1 on the right.
            var uvA = new Vector2(0, prevLife);
            var uvB = new Vector2(1, prevLife);
            var uvC = new Vector2(1, life);
            var uvD = new Vector2(0, life);

            int b1 = chunkIndex + 1;
            int b2 = chunkIndex + 2;
            int b3 = chunkIndex + 3;

            vertices[chunkIndex] = a;
            vertices[b1] = b;
            vertices[b2] = c;
            vertices[b3] = d;

            uv[chunkIndex] = uvA;
            uv[b1] = uvB;
            uv[b2] = uvC;
            uv[b3] = uvD;

            // Two triangles, a-b-c and c-d-a, share the diagonal a-c.
            triangles[itrIndex] = chunkIndex;
            triangles[itrIndex+1] = b1;
            triangles[itrIndex+2] = b2;
            triangles[itrIndex+3] = b2;
            triangles[itrIndex+4] = b3;
            triangles[itrIndex+5] = chunkIndex;

            chunkIndex += 4;
            itrIndex += 6;

            prevPos = pos;
            prevColor.a = life;
            prevLife = life;
        }

        // Cleared first so the old triangle list can't point past a new, shorter vertex array.
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.colors = colors;
        mesh.triangles = triangles;
    }

    void OnDestroy()
    {
        // Destroy is a play-mode call, so outside play mode nothing is freed here. The trail
        // object is only destroyed when the mesh exists, because both are created together.
        if (Application.isPlaying)
        {
            if (mesh != null)
            {
                Destroy(mesh);
                Destroy(trailObject);
            }
        }
    }

    class Quad
    {
        public Vector3 a;
        public Vector3 b;
        public Vector3 c;
        public Vector3 d;
        public Vector2 uvA;
        public Vector2 uvB;
        public Vector2 uvC;
        public Vector2 uvD;
    }
}
