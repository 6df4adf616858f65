/*
 * Builds a strip of seven quads as a mesh. The first instance to wake fills shared static vertex,
 * UV and index arrays from its own scale. In Start, each instance clones the shared mesh and
 * shifts every quad to its own x slot with random jitter. The clone is destroyed together with the
 * object.
 */
using UnityEngine;

public class ObstacleLine : MonoBehaviour
{
	static bool initiated = false;
	static Vector3[] sourceVerts;
	static Vector2[] sourceUvs;
	static int[] sourceInds;
	static Mesh sourceMesh;

	public Vector2 scale;

	Mesh mesh;


	void Awake()
	{
		// The static arrays are filled once only, so later instances reuse the first instance's
		// quad size even if their own scale differs.
		if (!sourceMesh)
		{
			sourceVerts = new Vector3[7 * 4];
			sourceUvs = new Vector2[7 * 4];
			sourceInds = new int[7 * 6];

			Vector2 halfSize = scale / 2f;

			for (int i = -3; i <= 3; i++)
			{
				// Each quad owns four vertices and six indices, and i = -3..3 maps to quads 0..6.
				// For example, i = 1 uses vertices 16-19 and indices 24-29.
				int vi1 = (i + 3) * 4 + 0;
				int vi2 = (i + 3) * 4 + 1;
				int vi3 = (i + 3) * 4 + 2;
				int vi4 = (i + 3) * 4 + 3;

				Vector3 pos = Vector3.zero;

				sourceVerts[vi1] = pos + new Vector3(-1f * halfSize.x, 1f * halfSize.y, 0f);
				sourceVerts[vi2] = pos + new Vector3(1f * halfSize.x, 1f * halfSize.y, 0f);
				sourceVerts[vi3] = pos + new Vector3(1f * halfSize.x, -1f * halfSize.y, 0f);
				sourceVerts[vi4] = pos + new Vector3(-1f * halfSize.x, -1f * halfSize.y, 0f);

				sourceUvs[vi1] = new Vector2(0f, 0f);
				sourceUvs[vi2] = new Vector2(1f, 0f);
				sourceUvs[vi3] = new Vector2(1f, 1f);
				sourceUvs[vi4] = new Vector2(0f, 1f);

				int i1 = (i + 3) * 6;

				sourceInds[i1 + 0] = vi1;
				sourceInds[i1 + 1] = vi2;
				sourceInds[i1 + 2] = vi3;
				sourceInds[i1 + 3] = vi3;
				sourceInds[i1 + 4] = vi4;
				sourceInds[i1 + 5] = vi1;

				sourceMesh = new Mesh();
				sourceMesh.vertices = sourceVerts;
				sourceMesh.uv = sourceUvs;
				sourceMesh.triangles = sourceInds;
			}
		}
	}
	

	void Start()
	{
		mesh = Instantiate(sourceMesh);
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		meshFilter.sharedMesh = mesh;

		Vector3[] verts = mesh.vertices;

		for (int i = -3; i <= 3; i++)
		{
			Vector3 offset = Vector3.zero;
			// Quad i is centred at x = i, so the strip spans about -3..3, with each quad nudged by
			// up to 0.2 on both axes.
			offset.x = i;
			offset.x += Random.Range(-0.2f, 0.2f);
			offset.y += Random.Range(-0.2f, 0.2f);

			int vi1 = (i + 3) * 4 + 0;
			int vi2 = (i + 3) * 4 + 1;
			int vi3 = (i + 3) * 4 + 2;
			int vi4 = (i + 3) * 4 + 3;

			verts[vi1] = sourceVerts[vi1] + offset;
			verts[vi2] = sourceVerts[vi2] + offset;
			verts[vi3] = sourceVerts[vi3] + offset;
			verts[vi4] = sourceVerts[vi4] + offset;
		}
		
		mesh.vertices = verts;
	}


	void OnDestroy()
	{
		if (Application.isPlaying)
			Destroy(mesh);
	}
}
