// Stand-in for the engine's WaitForSeconds: a coroutine wait of `seconds` of scaled game time, timed by the core's coroutine runner.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        // Stand-in member: the wait in scaled seconds.
        public readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
