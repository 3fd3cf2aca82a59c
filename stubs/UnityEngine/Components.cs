// Stands in for Unity (UnityEngine) and is no part of the game: animation, effects, sound, rendering state, gizmos and attributes.
// Nothing is drawn or heard: each part keeps what a renderer or a mixer would be told.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out object value) && (bool)value;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out object value) ? (float)value : 0;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class MaterialPropertyBlock
    {
        public Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetVector(string name, Vector4 value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class Renderer : Component
    {
        private Dictionary<string, object> _properties = new Dictionary<string, object>();

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.values = new Dictionary<string, object>(_properties);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => _properties = new Dictionary<string, object>(properties.values);
    }

    public class SkinnedMeshRenderer : Renderer;

    public class Shader : Object
    {
        internal static List<string> ids = new List<string>();
        private static Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader here, created on first request and reused afterwards, whereas
        /// Unity's Shader.Find gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            return _shaders.TryGetValue(name, out Shader shader) ? shader : _shaders[name] = new Shader { name = name };
        }

        public static int PropertyToID(string name)
        {
            if (!ids.Contains(name))
            {
                ids.Add(name);
            }
            return ids.IndexOf(name);
        }
    }

    public static class Gizmos
    {
        public record Shape(string kind, Color color, Vector3 center, Vector3 size);

        public static Color color;
        public static List<Shape> drawn = new List<Shape>();

        /// <summary>
        /// Nothing is drawn: each call appends a Shape to drawn in the current color. For a sphere,
        /// the radius goes into all three size components.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) => drawn.Add(new Shape("sphere", color, center, Vector3.one * radius));
        public static void DrawCube(Vector3 center, Vector3 size) => drawn.Add(new Shape("cube", color, center, size));
    }

    public enum DepthTextureMode
    {
        None,
        DepthNormals,
    }

    public enum RenderTextureFormat
    {
        Default,
    }

    public enum RenderTextureReadWrite
    {
        Default,
    }

    public enum FilterMode
    {
        Bilinear,
    }

    public class RangeAttribute(float min, float max) : Attribute;

    public class HeaderAttribute(string header) : Attribute;

    public class TooltipAttribute(string tooltip) : Attribute;

    public class HideInInspector : Attribute;

    public class ColorUsageAttribute(bool showAlpha, bool hdr) : Attribute;
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute(string oldName) : Attribute;
}
