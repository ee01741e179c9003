// Stand-in for Unity's AudioClip and AudioSource (silent: playback is a clock that runs for the clip's length).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channel count and the stream flag are ignored here, unlike Unity, whose clip
            // keeps its channel count.
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] float _time;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return playing; } }

        // Playback position in seconds.
        public float time { get { return _time; } }

        static AudioSource()
        {
            EngineLoop.Frame += () =>
            {
                foreach (AudioSource s in Registry<AudioSource>.Active())
                {
                    if (s != null && s.isActiveAndEnabled) s.Advance(Time.deltaTime);
                }
            };
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null && !playing) Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        // Starts the clip from the beginning.
        public void Play()
        {
            if (clip == null) return;
            _time = 0f;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            _time = 0f;
        }

        void Advance(float deltaTime)
        {
            if (!playing || clip == null) return;
            // Playback moves on by each frame's Time.deltaTime, unlike Unity, where it runs on the
            // audio clock and not on frame time.
            _time += deltaTime;
            if (_time < clip.length) return;
            if (loop && clip.length > 0f) _time %= clip.length;
            else Stop();
        }
    }
}
