using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState
    {
        internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

        public string name { get; set; }
        public AnimationClip clip { get; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip != null ? clip.length : 0f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        private string m_Playing;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        /// <summary>
        /// Stays true after Play until Stop, since no time passes here; in Unity a non-looping clip
        /// stops at its end.
        /// </summary>
        public bool isPlaying => m_Playing != null;

        public AnimationState this[string name]
        {
            get
            {
                m_States.TryGetValue(name, out AnimationState s);
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States[newName] = new AnimationState(newName, clip);
        }

        public void RemoveClip(string clipName) { m_States.Remove(clipName); }
        /// <summary>
        /// Empty: Unity removes every state that uses this clip.
        /// </summary>
        public void RemoveClip(AnimationClip clip) { }
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public bool IsPlaying(string name) => m_Playing == name;
        public bool Play() => Play(clip != null ? clip.name : null);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation, PlayMode mode) => Play(animation);

        public bool Play(string animation)
        {
            if (animation == null || !m_States.ContainsKey(animation))
            {
                return false;
            }
            m_Playing = animation;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// Plays at once; Unity blends weights over fadeLength.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { Play(animation); return this[animation]; }
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        public IEnumerator GetEnumerator() => new List<AnimationState>(m_States.Values).GetEnumerator();
    }

    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        /// <summary>
        /// Does nothing here; Unity switches the Animator's state.
        /// </summary>
        public void Play(string stateName) { }
        public void Play(string stateName, int layer) { }
    }

    public enum AudioType
    {
        UNKNOWN = 0,
        ACC = 1,
        AIFF = 2,
        MPEG = 13,
        OGGVORBIS = 14,
        WAV = 20
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float time { get; set; }
        public bool loop { get; set; }
        public bool isPlaying => m_Playing;

        public void Play() { m_Playing = clip != null; }
        public void Play(ulong delay) { Play(); }
        /// <summary>
        /// Empty: Unity plays the clip once over the current sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_Playing = false; }
    }
}
