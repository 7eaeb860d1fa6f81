// Stand-in for UnityEngine: AudioClip, AudioSource, AudioListener and AudioRolloffMode.
// They keep data and play flags only; no sound is made.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }  // a one-shot sound: nothing to keep
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
