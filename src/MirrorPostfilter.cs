/*
 * Full-screen pass that blits the camera image through a material; it stays off until enabled.
 */
using UnityEngine;

public class MirrorPostfilter : MonoBehaviour
{
	public static MirrorPostfilter I;
	public Material material;

	void Awake()
	{
		I = this;
		enabled = false;
	}

	void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		Graphics.Blit(src, dst, material);
	}
}
