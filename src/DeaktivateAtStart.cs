using UnityEngine;

public class DeaktivateAtStart : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        gameObject.SetActive(false);
	}
}
