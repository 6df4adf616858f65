using UnityEngine;

/// <summary>
/// One clip playing on an object of its own. A one-shot removes itself once the clip has ended;
/// every sound is silent while the sound option is off.
/// </summary>
public class Sound : MonoBehaviour
{
	AudioSource source;

	static Sound Create(AudioClip clip, bool loop, float pitch)
	{
		var go = new GameObject("Sound " + clip.name);
		var sound = go.AddComponent<Sound>();
		sound.source = go.AddComponent<AudioSource>();
		sound.source.clip = clip;
		sound.source.loop = loop;
		sound.source.pitch = pitch;
		sound.UpdateVolume();
		sound.source.Play();
		return sound;
	}

	public static Sound PlayOneShot(AudioClip clip)
	{
		return Create(clip, false, 1);
	}

	/// <summary>
	/// The pitch is 1 plus a random shift of up to rndForce either way.
	/// </summary>
	public static Sound PlayOneShotRandomPitch(AudioClip clip, float rndForce)
	{
		return Create(clip, false, 1 + Random.Range(-rndForce, rndForce));
	}

	public static Sound PlayLoop(AudioClip clip)
	{
		return Create(clip, true, 1);
	}

	/// <summary>
	/// Starts the clip again from its beginning.
	/// </summary>
	public void Replay()
	{
		source.Stop();
		source.Play();
	}

	public void Destroy()
	{
		Destroy(gameObject);
	}

	void UpdateVolume()
	{
		source.volume = Shared.options.enableSound ? 1 : 0;
	}

	void Update()
	{
		UpdateVolume();
		if (!source.loop && !source.isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
