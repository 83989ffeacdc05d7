// Stand-in for the engine's Light: enabled, colour and shadow mode, kept as values.
namespace UnityEngine
{
    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public LightShadows shadows { get; set; } = LightShadows.None;
    }
}
