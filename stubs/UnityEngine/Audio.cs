// Stand-in of Unity's audio: AudioClip (a length) and AudioSource (what plays and for how long,
// in unscaled time); no sound is made. lastOneShot/lastOneShotVolume let the host show one-shots.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend;
        /// <summary>Playback position of clip in seconds.</summary>
        [NonSerialized] public float time;
        [NonSerialized] public AudioClip lastOneShot;
        [NonSerialized] public float lastOneShotVolume;
        [NonSerialized] bool playing;

        public bool isPlaying => playing && isActiveAndEnabled;

        public void Play()
        {
            time = 0f;
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // Only records the clip and volume here, whereas Unity plays the clip over whatever is
            // already playing.
            lastOneShot = clip;
            lastOneShotVolume = volumeScale;
        }

        internal override void EngineFrame()
        {
            if (!playing) return;
            if (clip == null) { Stop(); return; }
            // Time advances at unscaled rate whatever the pitch, while Unity plays faster or
            // slower with pitch.
            time += Time.unscaledDeltaTime;
            float length = clip.length;
            if (time < length - 1e-5f) return;
            if (loop && length > 0f) time = Mathf.Max(0f, time - length) % length;
            else Stop();
        }
    }
}
