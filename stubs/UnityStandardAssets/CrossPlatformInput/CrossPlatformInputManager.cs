// Stand-in for the engine's standard-asset CrossPlatformInputManager (virtual axes for touch and keyboard):
// GetAxis answers from the stand-in's input state: "Horizontal" is -1 while the left arrow or A is held,
// +1 while the right arrow or D is held; "Vertical" likewise with the up and down arrows or W and S.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            if (name == "Horizontal") return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
            if (name == "Vertical") return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
            return 0f;
        }

        static float Axis(KeyCode neg1, KeyCode neg2, KeyCode pos1, KeyCode pos2)
        {
            float v = 0f;
            if (Input.GetKey(neg1) || Input.GetKey(neg2)) v -= 1f;
            if (Input.GetKey(pos1) || Input.GetKey(pos2)) v += 1f;
            return v;
        }
    }
}
