// Stand-in for Unity's Animator, audio, particles, materials, meshes, sprites and the VideoPlayer
// (not the engine): components with state only, no rendering and no sound output.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // The clips' animation events the host declares: a parameter turning on sends the method to
        // the object's scripts after the delay, as its clip would.
        internal readonly List<(string parameter, string method, float delay)> clipEvents = new List<(string, string, float)>();
        readonly List<(string method, float due)> dueEvents = new List<(string, float)>();

        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name))
                foreach (var e in clipEvents)
                    if (e.parameter == name) dueEvents.Add((e.method, Time.time + e.delay));
            bools[name] = value;
        }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0; }
        /// <summary>
        /// Unlike Unity, where a trigger is cleared once a transition uses it, the flag stays true
        /// here until ResetTrigger. It also queues no clip events, since only SetBool does that.
        /// </summary>
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }

        // The state last played, as the host sees it.
        public string playedState { get; private set; }
        public void Play(string stateName) { playedState = stateName; }
        public void Play(string stateName, int layer) { playedState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { playedState = stateName; }

        void Update()
        {
            foreach (var e in dueEvents.ToArray())
                if (e.due <= Time.time)
                {
                    dueEvents.Remove(e);
                    Loop.Send(gameObject, e.method);
                }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        internal readonly List<AudioClip> played = new List<AudioClip>();
        float volumeValue = 1, endTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return clip != null && (loop ? endTime > 0 : Time.unscaledTime < endTime); } }

        public void Play()
        {
            if (clip == null) return;
            played.Add(clip);
            endTime = Time.unscaledTime + clip.length;
        }
        public void Stop() { endTime = 0; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        /// <summary>
        /// The volumeScale is ignored and the clip is only recorded in played. Unity would scale
        /// the clip's loudness by this factor.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) played.Add(clip);
        }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        /// <summary>
        /// Here and in the Stop overloads, withChildren and the stop behavior are ignored, so only
        /// this system's flag changes. Unity also acts on child systems and can clear the
        /// particles.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { isPlaying = false; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        // A blank placeholder, as the host gives it.
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            ints = new Dictionary<string, int>(source.ints);
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0; }
        public void SetInt(string name, int value) { ints[name] = value; }
        public int GetInt(string name) { return ints.TryGetValue(name, out int i) ? i : 0; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { return vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero; }
    }

    public class Renderer : Component
    {
        bool ownsMaterial;
        Material shared;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return shared; } set { shared = value; ownsMaterial = false; } }
        // As in Unity, the first read makes the renderer its own copy.
        public Material material
        {
            get
            {
                if (!ownsMaterial && shared != null)
                {
                    shared = new Material(shared);
                    ownsMaterial = true;
                }
                return shared;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Mesh() { name = ""; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Sprite : Object
    {
        // A blank placeholder, as the host gives it.
        public Sprite(string name) { this.name = name; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        // The host declares the exposed parameters; other names are refused.
        public AudioMixer(params string[] exposedParameters)
        {
            foreach (string p in exposedParameters) exposed[p] = 0;
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }
        public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        readonly Dictionary<ushort, float> volumes = new Dictionary<ushort, float>();
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Playing starts at Awake without any clip, URL or preparation, where Unity needs a source
        /// before it can play.
        /// </summary>
        void Awake() { if (playOnAwake) isPlaying = true; }
        public void Play() { isPlaying = true; }
        // The host ends the video.
        public void Stop() { isPlaying = false; }
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { volumes[trackIndex] = volume; }
    }
}
