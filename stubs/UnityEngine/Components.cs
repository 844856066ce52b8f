// Stand-in for the Unity engine's built-in components and services; what would render or play only holds its state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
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

    public class Sprite : Object
    {
        public Texture2D texture;

        /// <summary>
        /// Rect and pivot are ignored and only the texture is kept, unlike Unity, whose sprite uses
        /// both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = "" };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class TrailRenderer : Behaviour
    {
        public float minVertexDistance;
        public float startWidth;
        public float endWidth;
        public int numCornerVertices;
        public int numCapVertices;
        public bool autodestruct;
        public Material material;
        public float time;
    }

    public class Animator : Behaviour
    {
        /// <summary>The last state played; no clip runs.</summary>
        public string state = "";

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioSource : Behaviour
    {
        float level = 1f;

        public bool isPlaying;

        public float volume
        {
            get { return level; }
            set { level = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.SceneObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public static class Physics2D
    {
        /// <summary>An enabled box collider on an active object of a masked layer whose box meets the circle.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                // Only enabled BoxCollider2D shapes count, and rotation is ignored, unlike Unity's
                // OverlapCircle, which tests every 2D collider shape.
                if (box == null || !box.enabled || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                Vector3 scale = go.transform.lossyScale;
                Vector2 centre = go.transform.position;
                float halfW = Math.Abs(box.size.x * scale.x) / 2f, halfH = Math.Abs(box.size.y * scale.y) / 2f;
                float dx = Math.Max(Math.Abs(point.x - centre.x) - halfW, 0f);
                float dy = Math.Max(Math.Abs(point.y - centre.y) - halfH, 0f);
                if (dx * dx + dy * dy <= radius * radius)
                {
                    return box;
                }
            }
            return null;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>Unity's built-in layers, and each new user layer name numbered from 8 on.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name is added as a new layer, unlike Unity, which returns -1 for a name
            // not defined in its layer settings.
            if (!Layers.Contains(layerName))
            {
                Layers.Add(layerName);
            }
            return Layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>No browser here: prints the address.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }
    }

    public class WWW
    {
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            Uri uri = new Uri(url);
            download = uri.IsFile ? Task.FromResult(File.ReadAllBytes(uri.LocalPath)) : new HttpClient().GetByteArrayAsync(uri);
        }

        public bool isDone
        {
            get { return download.IsCompleted; }
        }

        /// <summary>A texture of the downloaded bytes, sized from a PNG header.</summary>
        public Texture2D texture
        {
            get
            {
                byte[] bytes = download.IsCompletedSuccessfully ? download.Result : new byte[0];
                // No image is decoded. Width and height are the big-endian ints at bytes 16 and
                // 20, the PNG IHDR fields, and a failed or short download gives 0 by 0; Unity
                // decodes the image itself.
                Func<int, int> read = at => bytes.Length >= at + 4 ? bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3] : 0;
                return new Texture2D(read(16), read(20));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    /// <summary>Saved ints in a plain text file: PLAYERPREFS_PATH, else playerprefs.txt in the working directory.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        static Dictionary<string, int> Values()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";
            if (path != loadedFrom)
            {
                loadedFrom = path;
                values.Clear();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('=')))
                    {
                        int at = line.LastIndexOf('=');
                        values[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
                    }
                }
            }
            return values;
        }

        static void Save()
        {
            // The file is rewritten on every SetInt, DeleteKey and DeleteAll, and only ints are
            // kept. Unity also stores floats and strings, and writes on PlayerPrefs.Save or on
            // quit.
            File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return Values().TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Values().Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
