// Stand-in for the engine's RectTransform: a Transform that also keeps its UI size (sizeDelta).
namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        [field: SerializeField] public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }
}
