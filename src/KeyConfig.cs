/*
 * Holds a pickup's key count; getAndResetKeys fires OnCollect only the first time and zeroes the
 * count, so with NrOfKeys 3 it returns 3, then 0.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyConfig : MonoBehaviour {

    public bool collected = false;
    public int NrOfKeys = 1;
    public mEvent OnCollect;

    [System.Serializable]
    public class mEvent : UnityEvent
    {

    }

    public int getAndResetKeys()
    {
        if (!collected)
        {
            OnCollect.Invoke();
            collected = true;
        }

        int nrOfKeys = NrOfKeys;
        NrOfKeys = 0;
        
        return nrOfKeys; 
    }
}
