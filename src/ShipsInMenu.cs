using UnityEngine;

/// <summary>
/// The menu's ship pictures: one render buffer per ship id, filled by the ship cameras of the menu
/// scene and shown by the ship cards.
/// </summary>
public class ShipsInMenu : MonoBehaviour
{
	public static ShipsInMenu I;

	public RenderTexture[] buffers;

	void Awake()
	{
		I = this;
	}

	public RenderTexture GetBufferById(int id)
	{
		return buffers[id];
	}
}
