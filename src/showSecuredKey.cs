/*
 * Mirrors the SecurePlayerPrefs string of each listed key into its __val field, reading one key
 * per frame. After each full pass it pauses one real-time second, so the pause ignores
 * Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class showSecuredKey : MonoBehaviour {


    [System.Serializable]
    public class keyDisp
    {
        public string key;
        public string __val;
    }

    public keyDisp[] keys;

	void Start () {
        StartCoroutine(cycshow());
	}

    IEnumerator cycshow()
    {
        while (true)
        {
            foreach (keyDisp k in keys)
            {
                k.__val = SecurePlayerPrefs.GetString(k.key);
                yield return null;
            }
            yield return new WaitForSecondsRealtime(1);
        }
    }
}
