/*
 * Lays pooled environment pieces out in a row along z and keeps that row endless. FixedUpdate
 * slides every piece by a speed that combines player speed and a fixed slide speed. Update moves
 * any piece that falls too far behind the player to the front of the row. nextFrontPositionZ is
 * the z where the next recycled piece goes, and it shifts with the slide so the gaps stay even.
 */
using UnityEngine;

public class EnvironmentSlideMove : MonoBehaviour {
    Transform player;
    PlayerMovement pMove;
    public GameObject[] Objectpool;
    GameObject[] __spawnedObjects;
    public Transform Objectparent;
    public float ObjectsSize = 120f;
    public float moveToFrontOffset = -150f;

    [Tooltip("Disable sliding to avoid performance problems with static colliders.")]
    public bool slideEnabled;

    [Range(-100f, 100f)]
    public float slideSpeed;
    [Range(-2f, 2f)]
    public float playerRelativeSpeed = 0f;
    float __slideSpeed;

    Vector3 nextFrontPosition = Vector3.zero;

    float nextFrontPositionZ;
    /// <summary>
    /// When set, Start skips setup, and some other code must call prepareAndSpawn.
    /// </summary>
    public bool __externallyControlled; 
    bool setupDone = false;  

    void Start () {

        if(!__externallyControlled){
            prepareAndSpawn();
        }
    }

    public void prepareAndSpawn(){
            if(PlayerMovement.instance!=null){
            player = PlayerMovement.instance.gameObject.transform;
            pMove = PlayerMovement.instance;
        }
        // start at start Posiiotn with ObjectsSize
        nextFrontPositionZ = moveToFrontOffset;

        __spawnedObjects = new GameObject[Objectpool.Length];
        int tmpI = 0;
        foreach (GameObject go in Objectpool){
            __spawnedObjects[tmpI] = Instantiate(go);

            // set position
            nextFrontPosition = __spawnedObjects[tmpI].transform.position;
            // Only z is changed, so each piece keeps its prefab's x and y. Example: offset -150
            // and size 120 place three pieces at -150, -30 and 90, leaving the next front at 210.
            nextFrontPosition.z = nextFrontPositionZ;
            __spawnedObjects[tmpI].transform.position = nextFrontPosition;
            __spawnedObjects[tmpI].transform.parent = Objectparent;

            // set next var
            nextFrontPositionZ += ObjectsSize;

            tmpI++;
        }
        setupDone = true;
    }

    void FixedUpdate () { 
        __slideSpeed = pMove.playerSpeed*playerRelativeSpeed + slideSpeed;
        tmpSlideDistance = Time.fixedDeltaTime * __slideSpeed;
        moveAllElementZ(tmpSlideDistance);

    }

    void Update(){
        moveToFront();
    }

    public void moveToFront()
    {
        if (setupDone)
        {
            foreach (GameObject go in __spawnedObjects)
            {
                // A piece is recycled once its z relative to the player drops below
                // moveToFrontOffset; this needs setup to have found the player.
                if ((go.transform.position - player.position).z < moveToFrontOffset)
                {
                    nextFrontPosition = go.transform.position;
                    nextFrontPosition.z = nextFrontPositionZ;
                    go.transform.position = nextFrontPosition;
                    nextFrontPositionZ += ObjectsSize;
                }
            }
        }
    }

    Vector3 tmpSlidePosition;
    float tmpSlideDistance;
    public void moveAllElementZ(float zDistance)
    {
        if (slideEnabled && setupDone)
        {
            foreach (GameObject go in __spawnedObjects)
            {
                tmpSlidePosition = go.transform.position;
                tmpSlidePosition.z += zDistance;
                go.transform.position = tmpSlidePosition;
            }
            // The front marker moves with the pieces; otherwise recycled pieces would land with a
            // growing gap or overlap.
            nextFrontPositionZ+=zDistance;
        }
    }
}
