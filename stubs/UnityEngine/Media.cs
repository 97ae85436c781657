// Stand-ins for UnityEngine's audio (AudioSource, AudioClip), Animation/AnimationClip/
// AnimationState and ParticleSystem: plain holders of their values; no sound, nothing drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_Length;
        public float length { get { return m_Length; } }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    // plays in unscaled time: isPlaying holds while the clip lasts (always when looping)
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        [NonSerialized] bool m_Playing, m_Paused;
        [NonSerialized] float m_Start, m_PausedAt;

        float Elapsed { get { return (m_Paused ? m_PausedAt : Time.unscaledTime) - m_Start; } }
        float Length { get { return clip == null ? 0f : clip.length / Math.Max(0.01f, Math.Abs(pitch)); } }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && gameObject.activeInHierarchy && (loop || Elapsed < Length); }
        }
        public float time
        {
            get
            {
                if (!m_Playing || clip == null) return 0f;
                float t = Elapsed * Math.Abs(pitch);
                return loop && clip.length > 0f ? t % clip.length : Math.Min(t, clip.length);
            }
            set { m_Start = (m_Paused ? m_PausedAt : Time.unscaledTime) - value / Math.Max(0.01f, Math.Abs(pitch)); }
        }
        public void Play() { m_Playing = true; m_Paused = false; m_Start = Time.unscaledTime; }
        /// <summary>
        /// The delay is ignored and playback starts at once, unlike Unity, which waits the given
        /// number of samples before starting.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        /// <summary>
        /// Both PlayOneShot overloads do nothing here and leave isPlaying and time untouched,
        /// unlike Unity, which plays the clip once alongside whatever the source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.unscaledTime; } }
        /// <summary>
        /// Both PlayClipAtPoint overloads do nothing here, unlike Unity, which plays the clip from
        /// a temporary source placed at the position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        float m_Length;
        public AnimationClip() { }
        /// <summary>
        /// Nothing in this class assigns m_Length, so a clip built here reports length 0, and a
        /// state that neither loops nor clamps forever stops counting as playing as soon as Play
        /// returns, since its time is never below 0.
        /// </summary>
        public float length { get { return m_Length; } }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal float m_Start;
        internal bool m_Playing;
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip == null ? 0f : clip.length; } }
        public float time { get { return m_Playing ? (Time.time - m_Start) * speed : 0f; } set { m_Start = Time.time - (speed != 0f ? value / speed : 0f); } }
        public bool enabled { get { return m_Playing; } set { m_Playing = value; } }
        public WrapMode wrapMode { get; set; }
    }

    // legacy Animation: a clip "plays" for its length in scaled time
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        [NonSerialized] Dictionary<string, AnimationState> m_States;

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new Dictionary<string, AnimationState>();
                    if (clip != null) AddClip(clip, clip.name);
                }
                return m_States;
            }
        }

        public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
        public void AddClip(AnimationClip c, string newName) { States[newName] = new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode }; }
        public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }

        bool Running(AnimationState s)
        {
            if (!s.m_Playing) return false;
            WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
            return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || s.time < s.length;
        }
        public bool isPlaying { get { foreach (AnimationState s in States.Values) if (Running(s)) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && Running(s); }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// The mode is ignored and every state is stopped, unlike Unity, where StopSameLayer stops
        /// only states on the same layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState o in States.Values) o.m_Playing = false;
            s.m_Playing = true;
            s.m_Start = Time.time;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// fadeLength is ignored and the switch is immediate, unlike Unity, which blends over that
        /// time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (AnimationState s in States.Values) s.m_Playing = false; }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.m_Playing = false; }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float rotation { get; set; }
            public float startSize { get; set; }
            public float size { get { return startSize; } set { startSize = value; } }
            public Color32 startColor { get; set; }
            public Color32 color { get { return startColor; } set { startColor = value; } }
            public float startLifetime { get; set; }
        }

        internal bool m_Emission = true;
        [NonSerialized] bool m_Playing;
        [NonSerialized] Particle[] m_Particles = new Particle[0];

        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public float startRotation { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float time { get; set; }
        public int maxParticles { get; set; } = 1000;
        public bool enableEmission { get { return m_Emission; } set { m_Emission = value; } }
        public int particleCount { get { return m_Particles.Length; } }

        public bool isPlaying { get { return m_Playing; } }
        public bool isPaused { get; private set; }
        public void Play() { Play(true); }
        /// <summary>
        /// No particles are ever emitted, so particleCount stays 0 unless SetParticles fills it,
        /// unlike Unity, which emits while playing.
        /// </summary>
        public void Play(bool withChildren) { m_Playing = true; isPaused = false; if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_Playing = false; if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { isPaused = true; if (withChildren) foreach (ParticleSystem c in Children()) c.Pause(false); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { m_Particles = new Particle[0]; if (withChildren) foreach (ParticleSystem c in Children()) c.Clear(false); }
        /// <summary>
        /// Every Simulate overload does nothing here, unlike Unity, which advances the system by t
        /// seconds.
        /// </summary>
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, m_Particles.Length);
            Array.Copy(m_Particles, particles, n);
            return n;
        }
        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles = new Particle[Math.Max(0, Math.Min(size, particles.Length))];
            Array.Copy(particles, m_Particles, m_Particles.Length);
        }

        IEnumerable<ParticleSystem> Children()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p;
        }
    }
}
