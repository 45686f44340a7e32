// Part of the stand-in for UnityEngine (Unity can't be had here): materials that hold their
// colours, floats and textures by property, and shaders found by name with the global keywords
// that they switch. No shader is compiled and nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material
    {
        readonly Dictionary<int, object> properties = new Dictionary<int, object>();

        public Material(Shader shader) { this.shader = shader; }

        // A copy with the source's shader, name and property values.
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<int, object>(source.properties);
        }

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => Get<Texture>(Shader.PropertyToID("_MainTex")); set => properties[Shader.PropertyToID("_MainTex")] = value; }

        public Color GetColor(string name) => Get<Color>(Shader.PropertyToID(name));
        public void SetColor(string name, Color value) => properties[Shader.PropertyToID(name)] = value;
        public float GetFloat(string name) => Get<float>(Shader.PropertyToID(name));
        public void SetFloat(int nameID, float value) => properties[nameID] = value;

        // A property never set reads as its type's zero value.
        T Get<T>(int id) => properties.TryGetValue(id, out var v) && v is T t ? t : default;
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        internal static readonly HashSet<string> keywords = new HashSet<string>();

        // The shader of that name, the same one each time; none for an empty name.
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!shaders.TryGetValue(name, out var shader)) shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        // One id per property name, kept for the whole run (scripts keep them in static fields).
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }

        public static void EnableKeyword(string keyword) => keywords.Add(keyword);
        public static void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public static bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public static partial class Host
    {
        static partial void ResetGraphics() => Shader.keywords.Clear();
    }
}
