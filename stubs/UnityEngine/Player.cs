// Stand-in for the Unity player's services: Debug, Screen, Input (set by the host), Camera,
// Application, PlayerPrefs (a file under persistentDataPath), SystemInfo, WWW (a real HTTP GET),
// textures and sprites (PNG bytes kept), renderers, particles, audio and immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed in portrait, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        private static bool down, held;

        /// <summary>The host presses, moves and releases the pointer.</summary>
        public static void Press(Vector3 at)
        {
            mousePosition = at;
            down = held = true;
        }

        public static void Release()
        {
            held = false;
        }

        internal static void Reset()
        {
            down = held = false;
        }

        internal static void EndFrame()
        {
            down = false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is simulated; any other button always reads false, unlike Unity.
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // The first active camera in scene order is returned, with no tag check, whereas
                // Unity returns the enabled camera tagged MainCamera.
                foreach (GameObject go in Engine.All())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && go.activeInHierarchy)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // The camera is treated as an unrotated orthographic one and p.z is passed straight
            // through as the world z, whereas Unity places the point p.z units in front of the
            // camera.
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
        }
    }

    public static class Application
    {
        /// <summary>The player's settings: the build's identifier and the folder for saved data.</summary>
        public static string identifier = "com.example.game";
        private static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier);
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[open url] " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Engine.quitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        internal static void Reload()
        {
            values = null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            if (Values.TryGetValue(key, out string old) && old == value)
            {
                return;
            }
            values[key] = value;
            // The file is rewritten on every change, whereas Unity keeps prefs in memory until
            // Save or quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue("i:" + key, out string v) ? int.Parse(v) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set("i:" + key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue("s:" + key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set("s:" + key, value);
        }
    }

    public static class SystemInfo
    {
        /// <summary>This device's id; the host may set another.</summary>
        public static string deviceUniqueIdentifier = Environment.MachineName + "-" + Environment.UserName;
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public readonly string text = string.Empty;
        public readonly string error;
        public readonly byte[] bytes = new byte[0];

        /// <summary>Fetches the URL at once, so the body is there when the coroutine resumes.</summary>
        public WWW(string url)
        {
            // The whole request runs inside the constructor and blocks the caller for up to ten
            // seconds, whereas Unity's WWW downloads in the background.
            try
            {
                HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                text = System.Text.Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode)
                {
                    error = ((int)response.StatusCode).ToString();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.LoadImage(bytes);
        }

        /// <summary>The body is a managed array, so there is nothing native to release.</summary>
        public void Dispose()
        {
        }
    }

    public enum TextureFormat { DXT1, ARGB4444, RGBA32 }

    public enum SpriteMeshType { FullRect, Tight }

    public class Texture2D : Object
    {
        public int width, height;
        private byte[] png = new byte[0];

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        /// <summary>Keeps the PNG and reads its size from the IHDR chunk.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data passes this check, whereas Unity's LoadImage also takes JPG.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            png = data;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        public byte[] EncodeToPNG()
        {
            // Returns the bytes last loaded, which stay empty until LoadImage succeeds, whereas
            // Unity encodes the texture's pixels.
            return png;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            // The rect, pivot and other arguments are ignored, unlike Unity.
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Material : Object
    {
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
        public string text;
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public int playCount;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
            // Play only counts calls and emits nothing, unlike Unity.
            playCount++;
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public int playCount;

        public void PlayOneShot(AudioClip clip)
        {
            playCount++;
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        private static string click;

        /// <summary>The labels of the buttons drawn in the last frame.</summary>
        public static readonly List<string> buttons = new List<string>();
        private static readonly List<string> drawing = new List<string>();

        /// <summary>The host clicks a button by its label; it answers true once, in the next OnGUI.</summary>
        public static void Click(string label)
        {
            click = label;
        }

        internal static void BeginFrame()
        {
            drawing.Clear();
        }

        internal static void EndFrame()
        {
            buttons.Clear();
            buttons.AddRange(drawing);
        }

        public static bool Button(Rect position, string text)
        {
            drawing.Add(text);
            // The button's position is ignored and only the label is matched, ignoring case,
            // whereas Unity answers to a mouse click inside the rect.
            if (click != null && string.Equals(click, text, StringComparison.OrdinalIgnoreCase))
            {
                click = null;
                return true;
            }
            return false;
        }
    }
}
