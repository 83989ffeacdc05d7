/*
 * Moves an enemy each frame so that its height follows an animation curve over its lifetime.
 * Non-boss enemies also drift along z relative to the player's speed in FixedUpdate, while bosses
 * move in Update with no z drift. Once setTargetTransform is called, both paths glide linearly
 * from the starting offset onto the target over timeToTargetPos seconds and keep the curve height.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour {

    [Range(-1.0f, 1.0f)]
    public float playerRelativeSpeed = 0f;
    PlayerMovement pMove;

    public AnimationCurve yMovement; // animation curve for enemy plane
    float yAnimationcurveOffset;

    float timeAlive;
    float startY;

    float tmpSlideDistance;
    Vector3 tmpTransform;

    public bool isBoss = false;

    //for bosses
    Transform targetPosition;
    Vector3 deltaVector;
    float timeSinceTargetPos=0;
    [Range(0,10)]
    public float timeToTargetPos=5;

    void Start()
    {
        pMove = PlayerMovement.instance;
        startY = transform.position.y;
    }
    void FixedUpdate()
    {   
        // slepp for isBoss
        if(!isBoss){
            // Example: a 0.02 s step, player speed 30 and relative speed -0.5 move the enemy -0.3
            // along z.
            tmpSlideDistance = Time.fixedDeltaTime * pMove.playerSpeed * playerRelativeSpeed;
            moveTransform(tmpSlideDistance);
        }
    }

    void Update(){
        timeAlive+=Time.smoothDeltaTime;
        if(isBoss){
            moveTransform();
        }
    }
    float calcAnimationOffset()
    {
        // timeAlive advances with smoothDeltaTime in Update, so the curve is sampled on the
        // smoothed lifetime.
        yAnimationcurveOffset = (yMovement.Evaluate(timeAlive));
        return yAnimationcurveOffset;
    }

    public void moveTransform(float zDistance)
    {
        calcAnimationOffset();
        tmpTransform = transform.position;
        tmpTransform.z += zDistance;
        // Height is replaced, never accumulated, so y stays startY plus the curve value.
        tmpTransform.y = startY+yAnimationcurveOffset;
        transform.position = tmpTransform;

        if(targetPosition!=null){
            timeSinceTargetPos+=Time.fixedDeltaTime;
            if(timeSinceTargetPos<timeToTargetPos){
                // The remaining offset shrinks linearly: with timeToTargetPos 5 and 2.5 s elapsed,
                // the enemy sits half of deltaVector from the target and reaches it exactly at 5
                // s.
                transform.position = targetPosition.position + (1-timeSinceTargetPos/timeToTargetPos)*deltaVector;
                tmpTransform = transform.position;
                tmpTransform.y = startY + yAnimationcurveOffset;
                transform.position = tmpTransform;
            }
            else{
                transform.position = targetPosition.position;
                tmpTransform = transform.position;
                tmpTransform.y = startY + yAnimationcurveOffset;
                transform.position = tmpTransform;
            }

        }
    }

    public void moveTransform()
    {
        calcAnimationOffset();
        tmpTransform = transform.position;
        tmpTransform.y = startY+yAnimationcurveOffset;
        transform.position = tmpTransform;

        if(targetPosition!=null){
            // This variant runs from Update, so it counts with deltaTime rather than
            // fixedDeltaTime.
            timeSinceTargetPos+=Time.deltaTime;
            if(timeSinceTargetPos<timeToTargetPos){
                transform.position = targetPosition.position + (1-timeSinceTargetPos/timeToTargetPos)*deltaVector;
                tmpTransform = transform.position;
                tmpTransform.y = startY + yAnimationcurveOffset;
                transform.position = tmpTransform;
            }
            else{
                transform.position = targetPosition.position;
                tmpTransform = transform.position;
                tmpTransform.y = startY + yAnimationcurveOffset;
                transform.position = tmpTransform;
            }

        }
    }
    
    public void setTargetTransform(Transform pos){
        // deltaVector is the offset from the target to the current position at call time, which is
        // the starting point of the glide.
        deltaVector = transform.position - pos.position;
        targetPosition = pos;
    }
}
