using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [Range(0.01f, 100f)]
    public float playerSpeed = 1f;

    private float ySpeed; //Flappy
    private bool controlLocked;//Flappy
    private planeStats ps;//Flappy

    public static PlayerMovement instance;

    //Debug Handle
    public bool __clickDisabled = false;

    // Flappy control
    private bool moveUp;
    private Vector3 tiltVector;
    private float __flightDistance;// Only for debugging; displays the fly distance of the current run.
    private Vector3 startposition;
    private PlayerHealth ph;
    private Vector3 pos= Vector3.zero;


    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    void FixedUpdate()
    {
        if (GameStateManager.instance.gameState != GameStateManager.gState.gameOver)
        {
            pos = transform.position;
            pos.x += playerSpeed * Time.fixedDeltaTime;
            transform.position = pos;
        }
    }

    // Use this for initialization
    void Start()
    {
        startposition = this.transform.position; // should be for debug reasons
        ph = PlayerHealth.instance;
        ps = planeStats.instance;
    }


    // Update is called once per frame
    void Update()
    {
        __flightDistance = this.transform.position.x- startposition.x;
    }

 }
