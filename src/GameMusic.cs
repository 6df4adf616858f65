/*
 * Plays level music from three sources. PlayNormal and PlayWarp stop all of them and start the
 * cross source, queueing the target in nextSource. Update starts the queued source once the
 * current one has stopped playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMusic : MonoBehaviour
{
	public static GameMusic I;

	public AudioSource normal;
	public AudioSource cross;
	public AudioSource warp;

	AudioSource currentSource;
	AudioSource nextSource;
	List<AudioSource> playing = new List<AudioSource>();

	void Awake()
	{
		I = this;
	}

	public void Stop()
	{
		normal.Stop();
		cross.Stop();
		warp.Stop();
	}

	public void PlayNormalStartLevel()
	{
		currentSource = normal;
		nextSource = null;
		currentSource.Play();
	}

	public void PlayNormal()
	{
		Stop();
		currentSource = cross;
		nextSource = normal;
		currentSource.Play();
	}

	public void PlayWarp()
	{
		Stop();
		currentSource = cross;
		nextSource = warp;
		currentSource.Play();
	}

	void Update()
	{
		// The hand-off waits until the current clip ends or is stopped. Clearing nextSource makes
		// the queued source start only once.
		if (currentSource != null && !currentSource.isPlaying)
		{
			if (nextSource != null)
			{
				currentSource = nextSource;
				currentSource.Play();
				nextSource = null;
			}
		}
	}
}
