// A plain stand-in for the Unity engine: the player loop that the host drives, time, input, screen,
// application, stored settings and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: runs one frame of the given length; UI events, if any, come after the Start
    /// calls and before the Updates, as the event system's.
    /// </summary>
    public static class Player
    {
        internal static int frameCount;
        internal static readonly List<Routine> routines = new List<Routine>();

        public static void Frame(float seconds, Action events = null)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.live && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            events?.Invoke();
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.live && behaviour.started && behaviour.enabled)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.done && frameCount > routine.frame && Time.time >= routine.until)
                {
                    routine.Step();
                }
            }
            routines.RemoveAll(r => r.done);
            SceneManager.LoadPending();
            Input.EndFrame();
        }

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal string name;
            internal IEnumerator body;
            internal bool done;
            internal int frame;
            internal double until;

            /// <summary>
            /// Runs to the next yield: null waits a frame, WaitForSeconds that much scaled time.
            /// </summary>
            internal void Step()
            {
                if (!body.MoveNext())
                {
                    done = true;
                }
                frame = frameCount;
                until = Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0);
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        internal static double time;

        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public struct Touch
    {
    }

    public static class Input
    {
        static bool held, down, up;
        static KeyCode? key;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => down;

        public static bool GetMouseButtonUp(int button) => up;

        public static bool GetMouseButton(int button) => held;

        public static bool GetKeyDown(KeyCode code) => key == code;

        /// <summary>
        /// Host side: where the pointer is for the next frame and whether it is pressed.
        /// </summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            down = pressed && !held;
            up = held && !pressed;
            held = pressed;
        }

        /// <summary>
        /// Host side: a key pressed for the next frame.
        /// </summary>
        public static void PressKey(KeyCode code) => key = code;

        internal static void EndFrame()
        {
            down = up = false;
            key = null;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the host stops when it is.
        /// </summary>
        public static bool quitting { get; private set; }

        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void Quit() => quitting = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int number ? number : 0;

        public static void SetInt(string key, int value) => values[key] = value;

        public static string GetString(string key) => values.TryGetValue(key, out object value) && value is string text ? text : "";

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int? pending;
        internal static bool loading;

        /// <summary>
        /// Host side: what builds the scene of that build index.
        /// </summary>
        public static void AddScene(int sceneBuildIndex, Action build) => builders[sceneBuildIndex] = build;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        /// <summary>
        /// At the end of the frame: drops every root object that was not kept, then builds the scene
        /// and only then wakes its behaviours.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending is not int index)
            {
                return;
            }
            pending = null;
            foreach (GameObject root in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToArray())
            {
                Object.Destroy(root);
            }
            loading = true;
            builders[index]();
            loading = false;
            foreach (MonoBehaviour behaviour in GameObject.all.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray())
            {
                behaviour.Refresh();
            }
        }
    }
}
