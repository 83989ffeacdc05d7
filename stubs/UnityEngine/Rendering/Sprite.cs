// Stand-in for the engine's Sprite: an image asset known by its name (the host makes one with `new Sprite { name = ... }`).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
