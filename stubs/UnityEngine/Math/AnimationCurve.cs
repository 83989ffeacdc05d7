// Stand-in for the engine's AnimationCurve: keys sorted by time, evaluated by straight lines between them and held flat past the ends.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys = new Keyframe[0];

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // A copy of the keys, in time order; setting it replaces them all.
        public Keyframe[] keys
        {
            get => (Keyframe[])m_Keys.Clone();
            set
            {
                m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Keys, (p, q) => p.time.CompareTo(q.time));
            }
        }

        public int length => m_Keys.Length;

        // The curve's value at time: 0 without keys, the first/last value outside the keys' range.
        public float Evaluate(float time)
        {
            Keyframe[] k = m_Keys;
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 1;
            while (k[i].time < time) i++;
            Keyframe a = k[i - 1], b = k[i];
            float span = b.time - a.time;
            if (span <= 0f) return b.value;
            return a.value + (b.value - a.value) * ((time - a.time) / span);
        }
    }
}
