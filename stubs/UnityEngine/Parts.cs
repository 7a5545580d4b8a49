// A stand-in for Unity's engine, not Unity itself: input set by the host, the cursor, sound, the
// animator's parameters, UI and rendering parts. Nothing is heard or drawn; what is set can be read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { I }

    public static class Input
    {
        /// <summary>Set by the host: axes by name, keys held by name ("mouse 0" for the mouse's first button), and where the free mouse is.</summary>
        public static readonly Dictionary<string, float> axes = new();
        public static readonly HashSet<string> held = new();
        public static Vector3 pointer;
        static HashSet<string> before = new(), now = new();

        internal static void NextFrame() { before = now; now = new HashSet<string>(held); }
        internal static void Reset() { axes.Clear(); held.Clear(); before.Clear(); now.Clear(); pointer = Vector3.zero; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetKeyDown(string key) => now.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(string key) => before.Contains(key) && !now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
        public static bool GetKeyUp(KeyCode key) => GetKeyUp(key.ToString().ToLowerInvariant());
        public static bool GetMouseButtonDown(int button) => GetKeyDown("mouse " + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp("mouse " + button);

        /// <summary>While the cursor is locked it stays at the centre of the screen.</summary>
        public static Vector3 mousePosition => Cursor.lockState == CursorLockMode.Locked ? new Vector3(400, 300, 0) : pointer;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
        public static Texture2D texture;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays by the clock: it is playing until its clip's length has gone by since it started.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        float startedAt, pausedAfter = -1;
        bool playing;

        public bool isPlaying => playing && clip != null && Time.time - startedAt < clip.length;

        public void Play()
        {
            startedAt = Time.time - Math.Max(pausedAfter, 0);
            pausedAfter = -1;
            playing = true;
        }

        public void Pause()
        {
            if (isPlaying) pausedAfter = Time.time - startedAt;
            playing = false;
        }
    }

    public class AudioListener : Behaviour { }

    /// <summary>Remembers its parameters and the state last played; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new();
        public string state;
        public float normalizedTime;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            state = stateName;
            this.normalizedTime = normalizedTime;
        }
    }

    public class CanvasGroup : Behaviour
    {
        float a = 1;
        public float alpha { get => a; set => a = Mathf.Clamp01(value); }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Material
    {
        public readonly HashSet<string> keywords = new();
        public readonly Dictionary<string, Color> colors = new();
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Behaviour
    {
        public Material material = new();
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Only lets `using UnityEngine.Audio;` resolve; the scripts use none of it.</summary>
    public class AudioMixer : Object { }
}
