// Stand-in for the engine's standard-asset WheelEffects (a wheel's skid marks, smoke and sound): here it
// only keeps whether skidding effects are allowed.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class WheelEffects : MonoBehaviour
    {
        public bool allowSkid = true;
    }
}
