// Stand-in for Unity's rendering, audio, input, prefs and logging: plain objects that record what they are asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        public int renderCount;
        public static Camera main
        {
            get
            {
                var cams = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToList();
                // When no enabled camera carries the MainCamera tag, the first enabled camera of
                // any tag is returned, unlike Unity, which gives null.
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }
        public void Render() { renderCount++; }
    }

    public class Animator : Behaviour
    {
        public List<string> played = new List<string>();
        public void SetTrigger(string name) { played.Add(name); }
        public void PlayInFixedTime(int stateNameHash, int layer = -1, float fixedTime = 0) { played.Add("state " + stateNameHash); }
    }

    public class Shader : Object { public bool isSupported = true; }
    public class Material : Object
    {
        public Shader shader;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
    }
    public class Texture : Object { public int width, height; }
    public class RenderTexture : Texture
    {
        public bool released;
        public static RenderTexture GetTemporary(int width, int height, int depth = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            return new RenderTexture { width = width, height = height, name = "RT " + width + "x" + height };
        }
        public static void ReleaseTemporary(RenderTexture rt) { rt.released = true; }
    }
    public static class Graphics
    {
        public static int blits;
        public static void Blit(Texture source, RenderTexture dest) { blits++; }
        public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { blits++; }
    }
    public static class SystemInfo { public static bool supportsImageEffects = true; }

    public class Collider2D : Behaviour { public Vector2 offset; }
    public class BoxCollider2D : Collider2D { public Vector2 size; }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that is not looping, unlike Unity,
        /// where it turns false once such a clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Open(string file)
        {
            path = file;
            values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split(new[] { '\t' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        static string Get(string key) { string v; return values.TryGetValue(key, out v) ? v : null; }
        static void Set(string key, string value) { values[key] = value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : int.Parse(v); }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void Save()
        {
            if (path != null) File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Log.Add("" + message);
            Console.WriteLine(message);
        }
        /// <summary>
        /// Errors are recorded exactly like plain messages, so they land in Host.Log and never in
        /// Host.Errors.
        /// </summary>
        public static void LogError(object message) { Log(message); }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Input
    {
        internal static bool escape;
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
    }
}
