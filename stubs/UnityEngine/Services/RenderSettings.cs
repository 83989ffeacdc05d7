// Stand-in for the engine's RenderSettings: scene render values (fog colour), kept as values only.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
    }
}
