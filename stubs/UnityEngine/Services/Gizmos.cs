// Stand-in for the engine's Gizmos: editor-only drawing, kept as values and otherwise doing nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
