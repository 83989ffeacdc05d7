// Stand-in for the engine's Screen: a screen size (1080x1920 portrait at start) that SetResolution changes.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        // Also how the host picks the screen size.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        // Back to the start size, for a fresh run.
        internal static void ResetState()
        {
            width = 1080;
            height = 1920;
        }
    }
}
