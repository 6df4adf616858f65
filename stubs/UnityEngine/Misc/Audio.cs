// Plain stand-in for the Unity engine: AudioClip and AudioSource, silent, with play timing kept.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples, frequency;
        /// <summary>Seconds.</summary>
        public float length => frequency > 0 ? samples / (float)frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    /// <summary>Playing from Play until Stop/Pause or, not looping, until the clip's length of Time.time has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        bool playing;
        float startTime;

        public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);

        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }
}
