// Stand-in for the Unity engine's runtime services: time, input, prefs, application, assets,
// physics and audio components, web requests and the Android bridge. Nothing is rendered,
// simulated or played: each keeps the state that the game's scripts read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { A, Escape }

    public struct Touch
    {
        public int fingerId;
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static float GetAxis(string axisName) { return Engine.axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    /// <summary>Kept in the plain text file prefs.txt under persistentDataPath: Key=12 or Key="text".</summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0)
                    continue;
                string v = line.Substring(eq + 1);
                values[line.Substring(0, eq)] = v.Length > 1 && v.StartsWith("\"") && v.EndsWith("\"") ? v.Substring(1, v.Length - 2) : (object)int.Parse(v);
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Lines());
        }

        public static IEnumerable<string> Lines() { return values.Select(p => p.Key + "=" + (p.Value is string s ? "\"" + s + "\"" : p.Value)); }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        /// <summary>
        /// Each Set rewrites the whole prefs file at once, unlike Unity, which writes prefs to disk
        /// on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value; Save(); }
    }

    public static class Application
    {
        public static string identifier = "";
        public static string productName = "";
        /// <summary>Set from the environment variable GAME_DATA_PATH, else the folder data under the working directory.</summary>
        public static string persistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "data");

        /// <summary>
        /// OpenURL and Quit only print a line and the program goes on, unlike a Unity player, which
        /// opens the link or exits.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class ScreenCapture
    {
        /// <summary>There is no renderer: the screenshot is a blank 1280 x 720 picture.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(path, new Texture2D(1280, 720).EncodeToPNG());
            Debug.Log("Screenshot: " + path);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A real HTTP GET, through the proxy named by WWW.Proxy (environment variable WWW_PROXY) when set.</summary>
    public class WWW
    {
        public static string Proxy = Environment.GetEnvironmentVariable("WWW_PROXY");
        readonly Task<(byte[] body, string error)> request;

        public WWW(string url) { request = Fetch(url, Proxy); }

        static async Task<(byte[], string)> Fetch(string url, string proxy)
        {
            try
            {
                var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
                using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                return (new byte[0], e.Message);
            }
        }

        internal void Finish() { request.Wait(); }

        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return request.Result.error; } }
        public byte[] bytes { get { return request.Result.body; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
    }

    public class Texture2D : Object
    {
        byte[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>Decodes a PNG or JPG; on failure the texture keeps its size and content.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                pixels = image.Data;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public byte[] EncodeToJPG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
            return stream.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture?.name }; }
    }

    public class Material : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    /// <summary>
    /// Camera.main here takes the first enabled camera on an active object, with no tag check,
    /// unlike Unity, which looks for a camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main { get { return Engine.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); } }
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    /// <summary>No physics runs: the body only keeps what is set on it.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        public bool freezeRotation;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Nothing is heard: isPlaying follows Play, Pause and Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Pause or Stop, however long the clip, unlike Unity, where it
        /// turns false once a non-looping clip reaches its end.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Nothing is animated: the state last asked for is remembered.</summary>
    public class Animator : Behaviour
    {
        public string playing { get; private set; }

        public void Play(string stateName, int layer, float normalizedTime) { playing = stateName; }
    }

    /// <summary>Nothing is drawn: each call is recorded as a line, for the host to print.</summary>
    public static class Gizmos
    {
        internal static readonly List<string> drawn = new List<string>();
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius) { drawn.Add("sphere " + center + " r=" + radius + " " + color); }
        public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add("wire sphere " + center + " r=" + radius + " " + color); }
        public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add("line " + from + " -> " + to + " " + color); }
    }

    /// <summary>There is no Java: each object keeps the calls it is given, and startActivity prints the intent's.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "startActivity")
                Debug.Log("Android " + className + ".startActivity: " + string.Join(" ", ((AndroidJavaObject)args[0]).calls));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // A typed call returns this same object when it fits T and default otherwise, unlike
            // Unity, which returns what the Java method returns; GetStatic likewise builds a
            // string or object from the field's name instead of reading the field.
            return this is T self ? self : default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            string field = className + "." + fieldName;
            return (T)(typeof(T) == typeof(string) ? field : (object)new AndroidJavaObject(field));
        }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
