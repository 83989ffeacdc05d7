// Stand-in for the engine's CustomYieldInstruction: a coroutine wait that lasts while keepWaiting is true (it is an IEnumerator that yields null meanwhile).
using System.Collections;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }
}
