// Stand-in for Unity audio: AudioClip (name, length), AudioSource (plays by game time and
// records each started clip for StandIn.TakeSounds), AudioListener.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        double startedAt;
        bool playing;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>True from Play until the clip's length has passed, unless it loops.</summary>
        public bool isPlaying => playing && clip != null && (loop || Runtime.time - startedAt < clip.length);

        public void Play()
        {
            if (clip == null) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true;
            startedAt = Runtime.time;
            Runtime.sounds.Add(clip.name);
        }

        public void Stop() => playing = false;
    }

    public class AudioListener : Behaviour { }
}
