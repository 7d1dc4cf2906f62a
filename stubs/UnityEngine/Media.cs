// Stand-in for Unity's camera, audio, animation, particles, renderers and plain assets. Nothing is
// drawn or heard: a camera projects points, an AudioSource plays while its clip's length lasts, an
// Animator keeps the values it was set, and no renderer is ever visible.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = (float)Math.Tan(fieldOfView * Math.PI / 360), aspect = (float)pixelWidth / pixelHeight;
            float z = Mathf.Abs(d.z) < 1e-5f ? 1e-5f : d.z;
            return new Vector3(0.5f + 0.5f * d.x / (z * h * aspect), 0.5f + 0.5f * d.y / (z * h), d.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }

    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend, maxDistance = 500;
        public bool mute, playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            get { return playing && clip != null && Time.unscaledTime - startedAt < clip.length; }
        }

        public void Play() { playing = clip != null; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Pause acts as Stop here and keeps no playback position, unlike Unity, which remembers
        /// where playback paused.
        /// </summary>
        public void Pause() { playing = false; }
        /// <summary>
        /// Plays nothing in this stub, unlike Unity, which plays the clip at the source volume
        /// scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) { }

        internal override void EngineAwake() { if (playOnAwake) Play(); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) { integers[name] = value; }
        public int GetInteger(string name) { return integers.TryGetValue(name, out var v) ? v : 0; }
        /// <summary>
        /// The trigger is dropped here, unlike Unity, which sets the named trigger parameter.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public class ParticleSystem : Component
    {
        public void Play(bool withChildren = true) { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new Shader here, unlike Unity, which returns null for a name it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        // Seen while its position lies inside the viewport of an enabled camera, in front of it.
        public bool isVisible
        {
            get
            {
                return enabled && gameObject.activeInHierarchy && Object.FindObjectsOfType<Camera>().Any(c =>
                {
                    Vector3 v = c.WorldToViewportPoint(transform.position);
                    return c.enabled && v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
                });
            }
        }
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }
}
