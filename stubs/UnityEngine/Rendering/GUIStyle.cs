// Stand-in for the engine's GUIStyle: the font size and normal text colour of an on-screen label, kept as values.
using System;

namespace UnityEngine
{
    [Serializable]
    public class GUIStyleState
    {
        public Color textColor = new Color(0f, 0f, 0f, 1f);
    }

    [Serializable]
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }
    }
}
