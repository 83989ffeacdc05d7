// Stand-in for the engine's WaitForEndOfFrame: a coroutine wait until the end of the current frame, interpreted by the core's coroutine runner.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
