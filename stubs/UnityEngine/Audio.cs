// Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener: holders of what is set and played, no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    // Plays for the clip's length (for ever when looping); nothing is heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        float started = float.NegativeInfinity;
        public AudioClip lastOneShot { get; private set; }
        public bool isPlaying { get { return clip != null && (loop || Time.time - started < clip.length) && started > float.NegativeInfinity; } }
        public void Play() { started = Time.time; }
        public void Stop() { started = float.NegativeInfinity; }
        public void PlayOneShot(AudioClip c) { lastOneShot = c; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }
}
