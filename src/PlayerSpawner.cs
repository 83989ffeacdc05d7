using DG.Tweening;
using UnityEngine;



public class PlayerSpawner : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }
}
