/*
 * Switches a configured set of materials between two shaders: Mirror applies each entry's mirror
 * shader, and Default applies its default one. OnDestroy calls Default so the materials are not
 * left on their mirror shaders after this component goes away.
 */
using System;
using UnityEngine;

public class MirrorShaderReplacement : MonoBehaviour
{
	public static MirrorShaderReplacement I;

	[Serializable]
	public class ReplaceShader
	{
		public Material material;
		public Shader defaultShader, mirrorShader;
	}

	public ReplaceShader[] replaceShaders;

	//////////////////////////////////////////////////////////////////////////

	void Awake()
	{
		I = this;
	}

	//////////////////////////////////////////////////////////////////////////

	public void Default()
	{
		foreach (var data in replaceShaders)
		{
			data.material.shader = data.defaultShader;
		}
	}

	//////////////////////////////////////////////////////////////////////////

	public void Mirror()
	{
		foreach (var data in replaceShaders)
		{
			data.material.shader = data.mirrorShader;
		}
	}

	//////////////////////////////////////////////////////////////////////////

	void OnDestroy()
	{
		Default();
	}
}
