// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, FontStyle) and the UnityEngine.Profiling
// namespace: not the real engine. Nothing is drawn: styles hold the values the game sets and GUI.Label does nothing.
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public FontStyle fontStyle;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>Does nothing: nothing is drawn.</summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }
}

namespace UnityEngine.Profiling
{
    /// <summary>Declared so that `using UnityEngine.Profiling` compiles; the game calls nothing on it.</summary>
    public static class Profiler
    {
    }
}
