// Stand-in for the Unity engine: what a person sees and hears, kept as state (camera, renderers, text, sound, GUI).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();
        public Color color = Color.white;

        public Material() { }
        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
            scales = new Dictionary<string, Vector2>(source.scales);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public void SetTextureScale(string prop, Vector2 v) { scales[prop] = v; }
        public void SetTextureOffset(string prop, Vector2 v) { offsets[prop] = v; }
        public Vector2 GetTextureScale(string prop) => scales.TryGetValue(prop, out var v) ? v : new Vector2(1, 1);
        public Vector2 GetTextureOffset(string prop) => offsets.TryGetValue(prop, out var v) ? v : new Vector2(0, 0);
    }

    public class Renderer : Component
    {
        bool instanced;
        public bool enabled = true;
        public Material sharedMaterial;
        public Material material
        {
            get
            {
                if (!instanced) { sharedMaterial = new Material(sharedMaterial); instanced = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets the flag and writes "particles: " with the name to the console; Unity
        /// emits particles and writes nothing.
        /// </summary>
        public void Play() { isPlaying = true; Console.WriteLine("particles: " + name); }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        /// <summary>
        /// Neither play method plays audio or uses volume, as Unity would: each only writes "sound:
        /// " and the clip name to the console.
        /// </summary>
        public void Play() { Console.WriteLine("sound: " + clip?.name + (loop ? " (loop)" : "")); }
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { Console.WriteLine("sound: " + c?.name); }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();
        /// <summary>
        /// Only records the text in labels; Unity would draw it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }
}
