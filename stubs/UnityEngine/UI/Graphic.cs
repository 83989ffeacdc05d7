// Stand-in for the engine's UI graphics (Graphic, Text, Image): the displayed values (colour, text, sprite), kept as values.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }
    }
}
