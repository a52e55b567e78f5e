// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout): OnGUI drawing is recorded per frame as text, and the host can click a caption.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        static readonly GUIStyle noStyle = new GUIStyle();
        public static GUIStyle none { get { return noStyle; } }
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static readonly List<string> drawn = new List<string>(), buttons = new List<string>();
        static readonly List<string> clicksNextFrame = new List<string>(), clicksThisFrame = new List<string>();

        static GUI()
        {
            Engine.FrameStart += () =>
            {
                drawn.Clear(); buttons.Clear(); color = Color.white;
                clicksThisFrame.Clear(); clicksThisFrame.AddRange(clicksNextFrame); clicksNextFrame.Clear();
            };
            Engine.FrameEnd += () =>
            {
                foreach (var c in clicksThisFrame) Debug.LogWarning("GUI click on \"" + c + "\" hit no button");
                clicksThisFrame.Clear();
            };
            Engine.Resetting += () => { drawn.Clear(); buttons.Clear(); clicksNextFrame.Clear(); clicksThisFrame.Clear(); color = Color.white; };
        }

        public static Color color { get; set; } = Color.white;
        /// <summary>Texts of the boxes, labels, windows and buttons drawn this frame (empty ones left out).</summary>
        public static IReadOnlyList<string> Drawn { get { return drawn; } }
        /// <summary>Captions of the buttons drawn this frame.</summary>
        public static IReadOnlyList<string> Buttons { get { return buttons; } }

        public static void Box(Rect position, string text) { Record(text); }
        public static void Label(Rect position, string text) { Record(text); }

        internal static void Record(string text) { if (!string.IsNullOrEmpty(text)) drawn.Add(text); }
        internal static void Click(string caption) { clicksNextFrame.Add(caption); }
        /// <summary>Draws a button; true if a click on its caption is due this frame (used up by the first such button).</summary>
        internal static bool Press(string caption)
        {
            Record(caption); buttons.Add(caption ?? "");
            return caption != null && clicksThisFrame.Remove(caption);
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Press(text); }
        /// <summary>Draws the window: its title, then its contents through func.</summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Record(text);
            func(id);
            return screenRect;
        }
    }

    public static partial class Host
    {
        /// <summary>Clicks the IMGUI button with that caption: it returns true once, in the next frame's OnGUI.</summary>
        public static void ClickGui(string caption) { GUI.Click(caption); }
    }
}
