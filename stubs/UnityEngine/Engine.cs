// Stand-in for the Unity engine, not the engine: time, input, log, GUI, application, scenes and the
// attributes that the scripts in src/ use.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Space, R, T }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
        /// <summary>
        /// Here an axis jumps straight to the value set, with no smoothing, and an axis never set
        /// reads 0; Unity smooths GetAxis and throws for an axis it does not know.
        /// </summary>
        public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) => Host.Labels.Add(text);
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.QuitAsked = true;
            Debug.Log("Application.Quit");
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scene names are matched without regard to case; a scene that the build lacks throws.
        public static void LoadScene(string sceneName)
        {
            string scene = Host.ScenesInBuild.Find(s => string.Equals(s, sceneName, StringComparison.OrdinalIgnoreCase));
            if (scene == null) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            // The load takes effect at once here; Unity finishes it in the next frame.
            Host.LoadedScene = scene;
            Debug.Log("Loaded scene " + scene);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { SrcAlpha, OneMinusSrcAlpha }
    public enum RenderQueue { Transparent = 3000 }
}
