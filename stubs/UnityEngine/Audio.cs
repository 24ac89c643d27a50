// A plain stand-in for Unity, not Unity: silent audio clips, sources, mixers and a video player.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Audio;

namespace UnityEngine
{
    // Silent: a clip has a name and a length, no sound data.
    public sealed class AudioClip : Object
    {
        float m_Length;

        public float length { get { return m_Length; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (frequency <= 0) throw new ArgumentException("AudioClip.Create: frequency must be positive", nameof(frequency));
            return new AudioClip { name = name, m_Length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        // Host side: fired for each sound that starts, with its source and clip.
        public static event Action<AudioSource, AudioClip> started;

        class Shot { public float remaining; }

        readonly List<Shot> m_Shots = new List<Shot>();
        bool m_Playing, m_Paused;
        float m_Time;
        AudioClip m_Last;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        /// <summary>
        /// loop and mute have no setter here and stay false, unlike Unity, where both can be set.
        /// </summary>
        public bool loop { get; }
        public bool mute { get; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float time
        {
            get { return m_Time; }
            set { m_Time = Mathf.Clamp(value, 0f, clip != null ? clip.length : 0f); }
        }

        public bool isPlaying { get { return isActiveAndEnabled && !m_Paused && sounding; } }

        // A clip or a one-shot under way, paused or not.
        bool sounding { get { return m_Playing || m_Shots.Count > 0; } }

        public void Play()
        {
            if (clip == null) return;
            if (m_Playing || m_Time >= clip.length) m_Time = 0f;
            m_Playing = true;
            m_Paused = false;
            Started(clip);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            // volumeScale is ignored; only the clip's length is tracked, as no sound is mixed.
            m_Shots.Add(new Shot { remaining = clip.length });
            Started(clip);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            m_Shots.Clear();
        }

        public void Pause() { if (sounding) m_Paused = true; }
        public void UnPause() { m_Paused = false; }

        void Started(AudioClip c)
        {
            m_Last = c;
            Console.WriteLine("sound: " + c.name + " on " + gameObject.name);
            started?.Invoke(this, c);
        }

        internal override void Tick(float dt)
        {
            if (!enabled) { Stop(); return; }
            if (m_Paused) return;
            float step = dt * Math.Abs(pitch);
            if (m_Playing)
            {
                float length = clip != null ? clip.length : 0f;
                m_Time += step;
                if (clip == null) m_Playing = false;
                else if (m_Time >= length - 1e-5f)
                {
                    if (loop && length > 0f) m_Time %= length;
                    else { m_Playing = false; m_Time = 0f; }
                }
            }
            foreach (Shot s in m_Shots) s.remaining -= step;
            m_Shots.RemoveAll(s => s.remaining <= 1e-5f);
        }

        internal override string Describe()
        {
            if (!isActiveAndEnabled || !sounding) return "audio idle";
            AudioClip shown = m_Playing ? clip : m_Last;
            return "audio " + (m_Paused ? "paused" : "playing") + " clip=" + (shown != null ? shown.name : "none")
                + " vol=" + volume.ToString("0.00", CultureInfo.InvariantCulture) + (mute ? " muted" : "");
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Exposed = new Dictionary<string, float>();

        // Host side: exposes a parameter with its starting value.
        public AudioMixer Expose(string name, float value) { m_Exposed[name] = value; return this; }

        public bool GetFloat(string name, out float value)
        {
            bool found = m_Exposed.TryGetValue(name, out value);
            if (!found) value = 0f;
            return found;
        }

        public bool SetFloat(string name, float value)
        {
            if (!m_Exposed.ContainsKey(name)) return false;
            m_Exposed[name] = value;
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; }

        // Host side: a group that routes to the given mixer.
        public AudioMixerGroup(AudioMixer mixer) { audioMixer = mixer; }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        bool m_Preparing, m_Prepared, m_Playing;

        public bool isPrepared { get { return m_Prepared; } }
        public bool isPlaying { get { return m_Playing; } }

        public void Prepare() { if (!m_Prepared) m_Preparing = true; }

        public void Play()
        {
            if (!m_Prepared) m_Preparing = true;
            m_Playing = true;
            Console.WriteLine("video: play on " + gameObject.name);
        }

        // As Unity's Stop, which also releases the prepared content.
        public void Stop() { m_Playing = m_Preparing = m_Prepared = false; }

        internal override void Tick(float dt)
        {
            // Preparation finishes on the first tick of an enabled player, where in Unity it takes
            // as long as the content needs to load.
            if (!enabled || !m_Preparing) return;
            m_Preparing = false;
            m_Prepared = true;
        }


        internal override string Describe()
        {
            return m_Playing ? "video playing" : m_Prepared ? "video prepared" : "video stopped";
        }
    }
}
