// Stands in for the game engine (which can't be had here): scenes, sound, animation, the screen and its UI.
// Sound, animation and drawing only keep their state; nothing is played, animated or drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine {
    public class AudioSource : Behaviour {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it turns false once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour {
        Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored here; Unity warns and sets nothing for a parameter the controller
        /// lacks.
        /// </summary>
        public void SetBool(string name, bool value) => m_bools[name] = value;
        public bool GetBool(string name) => m_bools.TryGetValue(name, out bool value) && value;
    }

    public class Canvas : Behaviour { }

    public class RectTransform {
        public Vector2 sizeDelta;
    }

    public class GUIStyle { }

    public struct Color {
        /// <summary>
        /// The arguments are dropped here, whereas Unity's Color keeps r, g, b and a.
        /// </summary>
        public Color(float r, float g, float b, float a) { }
    }

    public struct Rect {
        public Rect(float x, float y, float width, float height) { }
    }

    public class Texture2D {
        public static Texture2D whiteTexture { get; } = new Texture2D();
    }

    public static class Screen {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class GUI {
        public static Color color;
        public static void DrawTexture(Rect position, Texture2D image) { }
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        UnityAction m_calls;
        public void AddListener(UnityAction call) => m_calls += call;
        public void Invoke() => m_calls?.Invoke();
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
    }

    public class Image : Behaviour {
        public RectTransform rectTransform { get; } = new RectTransform();
    }

    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Dropdown : Behaviour {
        public int value;
        public List<string> options = new List<string>();
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static string s_next;

        /// <summary>The scene loaded last.</summary>
        public static string activeScene { get; private set; }

        /// <summary>Stands for a scene file: the code that builds what the scene holds.</summary>
        public static void Register(string name, Action build) => s_scenes[name] = build;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string name) =>
            s_next = s_scenes.ContainsKey(name) ? name : throw new ArgumentException("no scene is registered as " + name);

        internal static void Finish() {
            if (s_next == null) return;
            activeScene = s_next;
            s_next = null;
            foreach (GameObject root in Engine.s_objects.Where(o => o.transform.parent is null && !o.m_keep).ToArray()) Engine.Kill(root);
            s_scenes[activeScene]();
        }
    }
}
