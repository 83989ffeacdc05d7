/*
 * Waits startTime seconds, then repeats a cycle. It switches on one randomly picked object for
 * that object's timeToDeactivation, switches it off, and waits a random pause between minTime and
 * maxTime before the next pick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class randomActivateGameobject : MonoBehaviour {

    [System.Serializable]
    public class goObjects
    {
        public GameObject go;
        public float timeToDeactivation = 1.0f;
    }

    public goObjects[] objects;
    public float minTime = 10.0f;
    public float maxTime = 15.0f;
    public float startTime = 30.0f;

    private float timeToNext;
    private int objectLen;
    private int objectRnd;


    private bool _enabled;


    void Start()
    {
        if (objects !=null)
        {            
            objectLen = objects.Length;
            StartCoroutine(activationCoroutine());

        }
        _enabled = true;
    }

    IEnumerator activationCoroutine()
    {
        yield return new WaitForSeconds(startTime);
        while (true)
        {
            // Disabling just this component leaves the coroutine running, so _enabled skips the
            // activation while the pauses keep going.
            if (objects != null && _enabled== true)
            {
                // The integer overload excludes the upper bound, so every index from 0 to
                // objectLen - 1 can be picked.
                objectRnd = Random.Range(0, objectLen);
                objects[objectRnd].go.SetActive(true);
                yield return new WaitForSeconds(objects[objectRnd].timeToDeactivation);
                objects[objectRnd].go.SetActive(false);
            }
            timeToNext = Random.Range(minTime, maxTime);
            yield return new WaitForSeconds(timeToNext);
        }
    }


    void OnDisable()
    {
        _enabled = false;
    }
    void OnEnable()
    {
        _enabled = true;
    }
}
