// Stand-in for the engine's Canvas: a Behaviour whose `enabled` says whether its UI is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
