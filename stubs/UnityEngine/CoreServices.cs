// Stand-in for the engine's (Unity 5) static services: Time, Input, Debug, Application, Screen, Cursor, Resources,
// LayerMask, Gizmos, plus the host calls that play the engine's part for the console host and tests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float dt;
        public static float timeScale = 1, fixedDeltaTime = 0.02f, frameDuration = 1f / 60f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : dt; } }
        public static float fixedTime { get { return Engine.fixedTime; } }
        public static int frameCount { get { return Engine.Frame; } }
        internal static void Advance() { dt = frameDuration * timeScale; time += dt; unscaledTime += frameDuration; }
        internal static void Reset() { dt = 0; time = 0; unscaledTime = 0; timeScale = 1; }
    }

    /// <summary>
    /// The names follow Unity's KeyCode but the numbers don't: here they count up from None as 0,
    /// whereas Unity gives Space 32 and A 97, so casting to or from int differs.
    /// </summary>
    public enum KeyCode { None, Space, Escape, Tab, Return, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, LeftShift, LeftControl, Mouse0, Mouse1, Mouse2 }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>();
        static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();
        internal static Dictionary<string, string[]> buttons = new Dictionary<string, string[]>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        // what is down this frame: held names plus the buttons whose keys are held
        internal static void NextFrame()
        {
            before = now;
            now = new HashSet<string>(held);
            foreach (var b in buttons) if (b.Value.Any(k => held.Contains(k))) now.Add(b.Key);
        }
        internal static void Reset() { held.Clear(); now.Clear(); before.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
        public static bool GetKey(KeyCode k) { return now.Contains(k.ToString()); }
        public static bool GetKeyDown(KeyCode k) { return now.Contains(k.ToString()) && !before.Contains(k.ToString()); }
        public static bool GetKeyUp(KeyCode k) { return !now.Contains(k.ToString()) && before.Contains(k.ToString()); }
        /// <summary>
        /// Key names are matched as the held strings, so "Space" works as with the KeyCode
        /// overload; Unity's string overload expects its own lowercase names such as "space" and
        /// throws on unknown ones.
        /// </summary>
        public static bool GetKey(string k) { return now.Contains(k); }
        public static bool GetKeyDown(string k) { return now.Contains(k) && !before.Contains(k); }
        static void Known(string b) { if (!buttons.ContainsKey(b) && !axes.ContainsKey(b)) throw new ArgumentException("Input Button " + b + " is not setup."); }
        public static bool GetButton(string b) { Known(b); return now.Contains(b); }
        public static bool GetButtonDown(string b) { Known(b); return now.Contains(b) && !before.Contains(b); }
        public static bool GetButtonUp(string b) { Known(b); return !now.Contains(b) && before.Contains(b); }
        /// <summary>
        /// The host's value comes back exactly as set, with none of the sensitivity and gravity
        /// smoothing Unity applies to keyboard axes.
        /// </summary>
        public static float GetAxis(string a) { float v; if (!axes.TryGetValue(a, out v)) throw new ArgumentException("Input Axis " + a + " is not setup."); return v; }
        public static float GetAxisRaw(string a) { float v = GetAxis(a); return v > 0 ? 1 : v < 0 ? -1 : 0; }
        public static bool GetMouseButton(int b) { return now.Contains("Mouse" + b); }
        public static bool GetMouseButtonDown(int b) { return now.Contains("Mouse" + b) && !before.Contains("Mouse" + b); }
        public static bool GetMouseButtonUp(int b) { return !now.Contains("Mouse" + b) && before.Contains("Mouse" + b); }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages only go into the host's list with a prefix; nothing is printed and the context
        /// object is ignored, unlike Unity's console.
        /// </summary>
        public static void Log(object m) { Engine.Log.Add("Log: " + m); }
        public static void Log(object m, Object context) { Log(m); }
        public static void LogWarning(object m) { Engine.Log.Add("Warning: " + m); }
        public static void LogError(object m) { Engine.Log.Add("Error: " + m); }
        public static void LogError(object m, Object context) { LogError(m); }
        public static void LogException(Exception e) { Engine.Log.Add("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color c) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color c, float t) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float t) { }
    }

    public static partial class Application
    {
        public static int loadedLevel;
        public static bool quitRequested;
        public static void LoadLevel(int index) { Engine.levelToLoad = index; }
        public static void Quit() { quitRequested = true; }
        internal static void Reset() { loadedLevel = 0; quitRequested = false; }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject go;
            if (!Engine.prefabs.TryGetValue(path, out go))
            {
                // Unity returns null for a missing resource; this stub warns and builds an empty
                // prefab under that path instead.
                Debug.LogWarning("Resources.Load: '" + path + "' is art that isn't here; a blank placeholder stands in");
                go = Engine.Prefab(path, g => { });
            }
            return go;
        }
        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            return o is T ? (T)o : ((GameObject)o).GetComponent<T>();
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Engine.prefabs.Where(p => p.Key.StartsWith(path)).Select(p => typeof(T) == typeof(GameObject) ? p.Value as T : p.Value.GetComponent<T>())
                .Where(x => x != null).ToArray();
        }
    }

    public struct LayerMask
    {
        internal static string[] names = new string[32];
        static LayerMask() { names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI"; }
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string n) { return Array.IndexOf(names, n); }
        public static int GetMask(params string[] layers) { int m = 0; foreach (string l in layers) { int i = NameToLayer(l); if (i >= 0) m |= 1 << i; } return m; }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawSphere(Vector3 c, float r) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
    }

    // the host calls: the engine's part played for the console host and the tests
    public static partial class Host
    {
        public static void Reset() { Engine.Reset(); }
        public static void Step() { Engine.Step(); }
        public static void Run(float seconds) { int n = (int)Math.Round(seconds / Time.frameDuration); for (int i = 0; i < Math.Max(1, n); i++) Engine.Step(); }
        public static void RegisterScene(int index, Action build) { Engine.scenes[index] = build; }
        public static void LoadScene(int index) { Engine.LoadScene(index); }
        public static void Build(Action build) { Engine.Build(build); }
        public static GameObject Prefab(string name, Action<GameObject> build) { return Engine.Prefab(name, build); }
        public static void SetLayer(int index, string name) { LayerMask.names[index] = name; }
        public static void SetButton(string name, params string[] keys) { Input.buttons[name] = keys; }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void Hold(string keyOrButton) { Input.held.Add(keyOrButton); }
        public static void Release(string keyOrButton) { Input.held.Remove(keyOrButton); }
        public static void Press(string keyOrButton) { Hold(keyOrButton); Step(); Release(keyOrButton); }
        public static List<string> Log { get { return Engine.Log; } }
        public static IEnumerable<string> Errors { get { return Engine.Log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")); } }
        public static IEnumerable<GameObject> SceneObjects { get { return Engine.objects.Where(g => !g.destroyed); } }
    }
}
