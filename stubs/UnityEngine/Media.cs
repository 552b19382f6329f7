// A plain stand-in for the Unity engine, which can't be had here: animation, sound, particles and
// art are holders of state; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<string, bool> currentBools = new Dictionary<string, bool>();
        [NonSerialized] private int currentState;

        public void SetBool(string name, bool value) => currentBools[name] = value;
        public void Play(int stateNameHash) => currentState = stateNameHash;

        /// <summary>FNV-1a of the name: the same name always gives the same hash.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }
    }

    public sealed class AnimationClip : Object { }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Alive for the duration that the host sets, from when it starts playing (on activation, or Play).</summary>
    public sealed class ParticleSystem : Component
    {
        internal float duration = 1f;
        [NonSerialized] private double currentStart = double.NegativeInfinity;

        public bool enableEmission { get; set; } = true;

        internal override void OnActivated() => currentStart = Time.now;

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                system.currentStart = Time.now;
            }
        }

        public bool IsAlive(bool withChildren = true) =>
            Time.now - currentStart < duration || (withChildren && GetComponentsInChildren<ParticleSystem>().Any(system => system != this && system.IsAlive(false)));
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class Terrain : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        private float currentAlpha = 1f;

        /// <summary>Kept between 0 and 1, as in Unity.</summary>
        public float alpha
        {
            get { return currentAlpha; }
            set { currentAlpha = Mathf.Clamp01(value); }
        }
    }

    public sealed class CanvasRenderer : Component
    {
        private float currentAlpha = 1f;

        public float GetAlpha() => currentAlpha;
        public void SetAlpha(float alpha) => currentAlpha = alpha;
    }

    /// <summary>Editor drawing: the host has no editor, so nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }

        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
