// Stand-in for the Unity engine (no renderer): assets, Resources loading, and the plain components the code sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using StbImageSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            name = string.Empty;
        }

        // Decodes PNG or JPEG; rows are stored bottom-up, as the engine keeps them.
        internal static Texture2D Decode(byte[] data)
        {
            ImageResult img;
            try
            {
                img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return null;
            }
            var tex = new Texture2D(img.Width, img.Height);
            for (int y = 0; y < img.Height; y++)
                for (int x = 0; x < img.Width; x++)
                {
                    int i = ((img.Height - 1 - y) * img.Width + x) * 4;
                    tex.pixels[y * img.Width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
                }
            return tex;
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        /// <summary>
        /// Does nothing in this stub, where SetPixels alone replaces the pixel data. In Unity,
        /// Apply uploads the pixels set so far to the GPU, and SetPixels changes are not drawn
        /// until it is called.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class Font : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AssetBundle : Object { }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        float playingUntil;
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool isPlaying => Time.time < playingUntil;

        public void PlayOneShot(AudioClip oneShot)
        {
            // No sound is played here. The call only pushes playingUntil to the clip's end so that
            // isPlaying reports it, whereas Unity actually plays the clip.
            if (oneShot) playingUntil = Math.Max(playingUntil, Time.time + oneShot.length);
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class LineRenderer : Renderer
    {
        public Color startColor = Color.white, endColor = Color.white;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1, shadowStrength = 1;
    }

    // Loads from the Resources folders: prefabs are JSON files (*.prefab), textures and sprites PNG or JPEG,
    // sounds WAV, fonts TTF. Paths in a prefab name other Resources (assets) or objects of the same prefab.
    public static class Resources
    {
        public static readonly List<string> roots = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };
        internal static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();
        static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

        static readonly Dictionary<Type, string[]> extensions = new Dictionary<Type, string[]>
        {
            { typeof(GameObject), new[] { ".prefab" } },
            { typeof(Texture2D), new[] { ".png", ".jpg" } },
            { typeof(Sprite), new[] { ".png", ".jpg" } },
            { typeof(AudioClip), new[] { ".wav" } },
            { typeof(Font), new[] { ".ttf" } },
            { typeof(TextAsset), new[] { ".json", ".txt" } },
        };

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (cache.TryGetValue((type, path), out var cached) && cached) return cached;
            var file = roots.SelectMany(r => extensions[type].Select(e => Path.Combine(r, path + e))).FirstOrDefault(File.Exists);
            if (file == null) return null;
            var bytes = File.ReadAllBytes(file);
            Object asset;
            if (type == typeof(GameObject)) asset = Build(JsonMapper.ToObject(File.ReadAllText(file)));
            else if (type == typeof(Texture2D)) asset = Texture2D.Decode(bytes);
            else if (type == typeof(Sprite)) asset = new Sprite { texture = Load<Texture2D>(path) };
            else if (type == typeof(AudioClip))
                asset = new AudioClip { length = (bytes.Length - 44f) / BitConverter.ToInt32(bytes, 28) };
            else if (type == typeof(TextAsset)) asset = new TextAsset { text = File.ReadAllText(file) };
            else asset = new Font();
            asset.name = Path.GetFileName(path);
            return cache[(type, path)] = asset;
        }

        public static void UnloadAsset(Object asset)
        {
            foreach (var key in cache.Where(p => ReferenceEquals(p.Value, asset)).Select(p => p.Key).ToList()) cache.Remove(key);
        }

        static GameObject Build(JsonData root)
        {
            var fields = new List<(Component, JsonData)>();
            var go = Build(root, null, fields);
            foreach (var (c, values) in fields)
                foreach (var key in values.Keys)
                    Set(c, key, values[key], go.transform);
            return go;
        }

        static GameObject Build(JsonData data, Transform parent, List<(Component, JsonData)> fields)
        {
            var go = new GameObject((string)data["name"], false);
            var keys = data.Keys;
            var rt = (RectTransform)go.transform;
            if (keys.Contains("active")) go.SetActive((bool)data["active"]);
            if (keys.Contains("pos")) rt.localPosition = (Vector2)Value(typeof(Vector2), data["pos"], null);
            if (keys.Contains("size")) rt.sizeDelta = (Vector2)Value(typeof(Vector2), data["size"], null);
            if (keys.Contains("components"))
                foreach (var type in data["components"].Keys)
                {
                    if (!componentTypes.TryGetValue(type, out var t))
                        componentTypes[type] = t = typeof(Resources).Assembly.GetTypes().First(x => typeof(Component).IsAssignableFrom(x) && (x.FullName == type || x.Name == type));
                    var c = (Component)Activator.CreateInstance(t, true);
                    go.Attach(c);
                    fields.Add((c, data["components"][type]));
                }
            if (parent) go.transform.SetParent(parent, false);
            if (keys.Contains("children"))
                for (int i = 0; i < data["children"].Count; i++) Build(data["children"][i], go.transform, fields);
            return go;
        }

        static void Set(Component c, string name, JsonData value, Transform root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var f = c.GetType().GetField(name, flags);
            if (f != null) f.SetValue(c, Value(f.FieldType, value, root));
            else
            {
                var p = c.GetType().GetProperty(name, flags);
                p.SetValue(c, Value(p.PropertyType, value, root));
            }
        }

        static object Value(Type type, JsonData v, Transform root)
        {
            float F(int i) => (float)(double)(v[i].IsInt ? (int)v[i] : (double)v[i]);
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), v.Count);
                for (int i = 0; i < v.Count; i++) array.SetValue(Value(type.GetElementType(), v[i], root), i);
                return array;
            }
            if (type == typeof(string)) return (string)v;
            if (type == typeof(bool)) return (bool)v;
            if (type == typeof(int)) return (int)v;
            if (type == typeof(float)) return v.IsInt ? (int)v : (float)(double)v;
            if (type == typeof(Vector2)) return new Vector2(F(0), F(1));
            if (type == typeof(Vector3)) return new Vector3(F(0), F(1), v.Count > 2 ? F(2) : 0);
            if (type == typeof(Color)) return new Color(F(0) / 255, F(1) / 255, F(2) / 255, v.Count > 3 ? F(3) / 255 : 1);
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                var t = (string)v == "." ? root : root.Find((string)v);
                return type == typeof(GameObject) ? (object)t.gameObject : t.GetComponent(type);
            }
            return Load((string)v, type);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted and true is returned, unlike Unity, which returns false when the
        /// mixer exposes no parameter of that name. GetFloat here only finds names set before,
        /// where Unity reads the current value of any exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
