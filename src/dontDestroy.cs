using UnityEngine;

/// <summary>Simple class for non destroying object
/// within scene changes.</summary>
public class dontDestroy : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
