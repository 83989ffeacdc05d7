// Stand-in for the engine's WaitForSecondsRealtime: a coroutine wait of waitTime seconds of unscaled time (Time.realtimeSinceStartup).
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float waitUntil = -1f;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        // Starts timing on the first check; false once waitTime has passed (then ready to be yielded again).
        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < waitUntil;
                if (!wait) waitUntil = -1f;
                return wait;
            }
        }

        public override void Reset() { waitUntil = -1f; }
    }
}
