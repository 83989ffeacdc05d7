// Stand-in for the engine's YieldInstruction: base of the wait objects that coroutines yield; the core's coroutine runner interprets them.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
