// Stand-in for Unity: AudioSource (keeps clip, playing state and time; no sound), AudioClip, and UnityEngine.Audio mixer types.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0;
        /// <summary>
        /// The channels and stream arguments are ignored here.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        [NonSerialized] bool on;
        [NonSerialized] float t0, pos, shotEnd = -1;

        // Playback follows the unscaled clock.
        static float Now => Time.unscaledTime;
        float E => pos + (Now - t0) * pitch;
        bool Alive => clip != null && (loop || E < clip.length);
        public bool isPlaying => (on && Alive) || Now < shotEnd;
        public float time
        {
            get => on && Alive ? (loop && clip.length > 0 ? E % clip.length : E) : 0;
            set { pos = value; t0 = Now; }
        }
        public void Play() { on = true; pos = 0; t0 = Now; }
        public void Stop() { on = false; pos = 0; shotEnd = -1; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null) shotEnd = Mathf.Max(shotEnd, Now + clip.length / pitch);
        }
        void OnDisable() => Stop();
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        // The snapshot last transitioned to, for code and tests to read.
        public static AudioMixerSnapshot current { get; private set; }
        /// <summary>
        /// Switches at once and ignores timeToReach, whereas Unity blends over that time.
        /// </summary>
        public void TransitionTo(float timeToReach) { current = this; }
    }
}
