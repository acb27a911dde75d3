// Stand-in for the Unity engine: Camera, renderers, materials, textures, text assets, Animator and AudioSource. No rendering; written from the project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public float aspect => (float)Screen.width / Screen.height;

        // A perspective projection: x and y from 0 to 1 across the view, z the depth in front (negative behind).
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + 0.5f * l.x / (l.z * h * aspect), 0.5f + 0.5f * l.y / (l.z * h), l.z);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float v) ? v : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;

        public Material material
        {
            get => mat ?? (mat = new Material { name = name });
            set => mat = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    // Records the state it was told to play.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string currentState { get; private set; }

        public void Play(string stateName) => currentState = stateName;
    }

    // No sound: a one-shot counts as playing for a second after Play, a looping source until Stop.
    public class AudioSource : Behaviour
    {
        public bool loop;
        bool playing;
        float playedAt;

        public bool isPlaying => playing && (loop || Time.unscaledTime - playedAt < 1f);

        public void Play()
        {
            playing = true;
            playedAt = Time.unscaledTime;
        }

        public void Stop() => playing = false;
    }
}
