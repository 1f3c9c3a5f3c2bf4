// Stand-in of the Unity engine, not the engine: input, time, a sign, randomness, resources, coroutine
// waits and scene loading, as src/ calls them; the host sets what they read (see Host).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Input
    {
        public static bool GetButton(string buttonName)
        {
            return Host.held.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Host.held.Contains(buttonName) && !Host.heldBefore.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            return Host.axes.TryGetValue(axisName, out float value) ? value : 0;
        }
    }

    /// <summary>
    /// 50 frames a second, one fixed step each frame; timeScale stays as it is across scenes.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get { return 0.02f * timeScale; } }
    }

    public static class Mathf
    {
        public static float Sign(float f)
        {
            return f >= 0 ? 1 : -1;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A Sprite named after the file when Resources/path.png is in the program's folder, else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            bool found = File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"));
            return found ? new Sprite { name = Path.GetFileName(path) } as T : null;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForFixedUpdate
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene the host registered under that name at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }
    }
}
