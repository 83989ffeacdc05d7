/*
 * Publishes its own transform as the shared parent for spawned throwaway objects, and clears it
 * when destroyed.
 */
using UnityEngine;

public class GarbageTag : MonoBehaviour {
    public static Transform garbageTransform;
    // Use this for initialization
    void Awake()
    {
        garbageTransform = this.gameObject.transform;
    }
    
    void OnDestroy(){
        garbageTransform = null;
    }
}
