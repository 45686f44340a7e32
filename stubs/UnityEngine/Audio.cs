// Part of the stand-in for UnityEngine (Unity can't be had here): audio clips of a given length and
// the AudioSource that plays them, its playback time advancing with the frames. No sound is
// produced: the speaker is a device and is not rebuilt.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        // A clip of lengthSamples samples at frequency per second: lengthSamples / frequency seconds.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        float level = 1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get => level; set => level = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }

        // Seconds into the clip; audio runs in real time, whatever Time.timeScale is.
        public float time { get; set; }

        // Starts the clip from its beginning (again, if it was playing); without a clip nothing plays.
        public void Play()
        {
            time = 0f;
            isPlaying = clip != null && isActiveAndEnabled;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        // A disabled source, or one on an inactive object, stops.
        internal override void Refresh()
        {
            if (!isActiveAndEnabled) Stop();
        }

        internal override void HostFrame()
        {
            if (!isPlaying) return;
            if (clip == null)
            {
                Stop();
                return;
            }
            time += Time.unscaledDeltaTime;
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else Stop();
        }
    }
}
