using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Loads a level right in the first scene time.</summary>
public class autoLoad : MonoBehaviour
{
    public string levelName = "directLoad";

    private void Start()
    {
        StartCoroutine(delayed());
    }

    private System.Collections.IEnumerator delayed()
    {
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(levelName);
    }
}
