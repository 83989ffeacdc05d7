// Stand-in for the engine's Input: key, mouse button and mouse position state set by the host; "Down"/"Up" hold for the one frame after a change.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysReleased = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttonsHeld = new HashSet<int>();
        private static readonly HashSet<int> buttonsPressed = new HashSet<int>(), buttonsReleased = new HashSet<int>();
        private static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        public static bool GetMouseButton(int button) => buttonsHeld.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);

        // Stand-in only: the host presses (down = true) or releases a key.
        public static void SetKey(KeyCode key, bool down) => Change(keysHeld, keysPressed, keysReleased, key, down);

        // Stand-in only: the host presses (down = true) or releases a mouse button (0 left, 1 right, 2 middle).
        public static void SetMouseButton(int button, bool down) => Change(buttonsHeld, buttonsPressed, buttonsReleased, button, down);

        // Stand-in only: the host moves the mouse (screen pixels, origin bottom left).
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        private static void Change<T>(HashSet<T> held, HashSet<T> pressed, HashSet<T> released, T item, bool down)
        {
            if (down ? held.Add(item) : held.Remove(item)) (down ? pressed : released).Add(item);
        }

        // Called by the frame loop at the start of each frame: changes made since the last call become this frame's Down/Up.
        internal static void BeginFrame()
        {
            Advance(keysPressed, keysDown); Advance(keysReleased, keysUp);
            Advance(buttonsPressed, buttonsDown); Advance(buttonsReleased, buttonsUp);
        }

        private static void Advance<T>(HashSet<T> pending, HashSet<T> current)
        {
            current.Clear();
            current.UnionWith(pending);
            pending.Clear();
        }

        // Everything released, nothing pending, mouse at the origin.
        internal static void ResetState()
        {
            keysHeld.Clear(); keysPressed.Clear(); keysReleased.Clear(); keysDown.Clear(); keysUp.Clear();
            buttonsHeld.Clear(); buttonsPressed.Clear(); buttonsReleased.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
