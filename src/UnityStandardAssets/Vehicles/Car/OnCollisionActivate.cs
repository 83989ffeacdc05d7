/*
 * Handles the player car's crashes. Hitting an object tagged Obstacle or Enemy spawns one
 * explosion per obstacle, stops its mover and launches it with a random velocity. doGameOver or
 * stopCar set m_collision and heavy drag. Update then disables driving on the Player's
 * carGameController once and, after timeUntilCinematic seconds, freezes the car and fires a random
 * crash trigger. A separate countdown ends the timed invulnerability set by
 * setLimitedInvulnerability.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class OnCollisionActivate : MonoBehaviour
    {

        public float timeToGameOverActivation = 2.0f;
        public bool toCinematicAfterCrash = true;
        public float timeUntilCinematic = 1.0f;

        public bool crashCarOnCollision = true;
        public float crashSpeed = 0.2f;
        public bool invulnerable;

        public bool invulnerable2;
        public float invulnerable2TimeLeft;
        public GameObject invulnerableFXobj;
        public bool boosting;
        private bool animationEnabled = true;

        /// <summary>
        /// Passing enAnimation as false skips the crash animation that Update chooses later.
        /// </summary>
        public void doGameOver(bool enAnimation = true)
        {
            animationEnabled = enAnimation;
            if(CurvedAnimator != null)
                CurvedAnimator.enabled = false;
            m_collision = true;
            Rigidbody rb = gameObject.GetComponent<Rigidbody>();
            // A drag of 10 slows the car quickly, and Update picks up m_collision on its next
            // frame to start the crash sequence.
            rb.drag = 10.0f;
            rb.angularDrag = 10.0f;
        }

        public void stopCar(){
            m_collision = true;
            Rigidbody rb = gameObject.GetComponent<Rigidbody>();
            rb.drag = 10.0f;
            rb.angularDrag = 10.0f;
        }

        /// <summary>
        /// Invulnerability lasts the given number of seconds, counted down in Update, and its
        /// effect object is shown until then.
        /// </summary>
        public void setLimitedInvulnerability(float time){
            invulnerable2 = true;
            invulnerable2TimeLeft = time;
            if(invulnerableFXobj != null)invulnerableFXobj.SetActive(true);
        }

        void OnCollisionEnter(Collision collision){
            if(collision.gameObject.tag == "Obstacle" || collision.gameObject.tag == "Enemy"){
                // isExecuted marks an obstacle that has already produced its explosion, so
                // repeated hits spawn only one.
                isExecuted ie = collision.gameObject.GetComponent<isExecuted>();

                ContactPoint contact = collision.contacts[0];
                // Turns the explosion so its up axis follows the surface normal at the first
                // contact point.
                Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
                Vector3 position = contact.point;

                if(explosionPrefab != null && ie != null && ie.executed == false){
                    Instantiate(explosionPrefab, position, rotation);
                    ie.executed = true;
                }
                moveScriptXYZ ms = collision.gameObject.GetComponent<moveScriptXYZ>();
                if( ms != null)ms.enabled = false;
                Rigidbody rb = collision.gameObject.GetComponent<Rigidbody>();

                // Frees the obstacle for physics and sends it up and forward at 5 to 15 on each of
                // those axes, with a sideways drift between -3 and 3.
                rb.constraints = RigidbodyConstraints.None;
                rb.isKinematic = false;
                position = collision.gameObject.transform.position;
                position.y = 0.1f;
                Vector3 velo = rb.velocity;
                velo.y = UnityEngine.Random.Range(5.0f, 15.0f);
                velo.z = UnityEngine.Random.Range(5.0f, 15.0f);
                velo.x = UnityEngine.Random.Range(-3.0f, 3.0f);
                rb.velocity = velo;
            }
        }

        // Use this for initialization
        void Start()
        {
            // Needs an object tagged Player that carries carGameController; Update uses it to
            // disable driving after a crash.
            m_player = GameObject.FindGameObjectWithTag("Player");
            cGC = m_player.GetComponent<carGameController>();
        }

        public Transform explosionPrefab;

        public bool m_collision;
        public bool m_collision_exec;
        bool delayGamoverActive;
        GameObject m_player;
        carGameController cGC;

        Vector3 __CrashDeltaPosition;
        public Animator crashAnim;
        public string[] crashAnimTrigger;
        bool __cinematicExec;

        public Animator CurvedAnimator;
        // Update is called once per frame
        void Update()
        {

            if(invulnerable2){
                invulnerable2TimeLeft -= Time.deltaTime;
                if(invulnerable2TimeLeft < 0.0f){
                    invulnerable2 = false;
                    if(invulnerableFXobj != null)invulnerableFXobj.SetActive(false);
                }
            }


            // m_collision_exec makes this run once per crash, so driving is disabled only once.
            if (!m_collision_exec)
            {
                if (m_collision == true)
                {
                    m_collision_exec = true;
                    cGC.driveEnable = false;
                    delayGamoverActive = true;
                }
            }
            
            // The countdown runs only while positive, so a timeUntilCinematic of 0 or below means
            // the cinematic never plays.
            if(m_collision && !__cinematicExec && timeUntilCinematic > 0.0f){
                timeUntilCinematic -= Time.deltaTime;
                if(timeUntilCinematic < 0.0f){
                    Rigidbody rb = gameObject.GetComponent<Rigidbody>();
                    // Making the body kinematic stops physics from moving the car before the crash
                    // animation plays.
                    rb.isKinematic = true;

                    if(crashAnim != null && animationEnabled){
                        int length = crashAnimTrigger.Length;
                        // The integer Range excludes its maximum, so with three triggers triggerIndex is
                        // 0, 1 or 2.
                        int triggerIndex = UnityEngine.Random.Range(0, length);
                        crashAnim.SetTrigger(crashAnimTrigger[triggerIndex]);
                    }
                    __cinematicExec = true;
                }
            }
        }
    }
}
