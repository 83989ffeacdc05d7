// Stand-in for the engine's Animator: no animation runs; the parameters set on it are kept, and every trigger fired is recorded.
// As in the engine, parameters can only be set while the Animator's object is active.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        // Stand-in only: the names passed to SetTrigger, in order, for the host to read.
        public readonly List<string> firedTriggers = new List<string>();

        bool Live { get { return gameObject != null && gameObject.activeInHierarchy; } }

        public void SetTrigger(string name) { if (Live) firedTriggers.Add(name); }
        public void SetBool(string name, bool value) { if (Live) bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { if (Live) floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
    }
}
