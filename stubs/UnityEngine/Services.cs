// Stand-in for Unity's engine API, not Unity: animation parameters, audio, sprites, prefs, cursor and the rest.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Clips don't play: parameters are stored, and the host calls the animation events itself.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    // A blank placeholder: no art is drawn.
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    // Quit raises quitting and never ends the process.
    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
    }

    public class DisallowMultipleComponent : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    // LoadScene takes effect at the end of the frame: every object not kept is destroyed, then sceneLoaded lets the host lay out the scene.
    public static class SceneManager
    {
        static int active;
        internal static int? pending;
        public static event Action<Scene> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void Loaded(int index)
        {
            active = index;
            sceneLoaded?.Invoke(GetActiveScene());
        }

        internal static void Reset()
        {
            active = 0;
            pending = null;
            sceneLoaded = null;
        }
    }
}
