/*
 * Keeps this object following the target on x only, holds y and z at their startup values, and
 * adds a random shake offset on top. A shake lasts until the modulation curve's last keyframe.
 * Each frame within it draws a random offset per axis in plus or minus randomShakeStrength and
 * scales it by the curve value and Time.timeScale, so a paused game does not shake. startShake can
 * swap in a temporary profile, and the parameterless call restores the original one.
 */
using UnityEngine;
using UnityEngine.Events;


public class FollowAndShake : MonoBehaviour {

    public Transform targetObject;
    Vector3 startupDelta;
    Vector3 startupPos;

    public static FollowAndShake instance;
	public screenShakeConfig shakeConfig;
    screenShakeConfig originalConfig;

    public bool __testShake;
    Vector3 shakeOffsetVector=Vector3.zero;

    float shakeTime;
    float shakeDuration;
    float curveValue;
    Vector3 pos;

    // defines each shake profile
    [System.Serializable]
    public class screenShakeConfig
    {
        [Tooltip("It's possible to adjust pulsation, lenth and strength with the modulation")]
        public AnimationCurve screenShakeModulation;
        [Range(0,10)]
        public float randomShakeStrength = 1;
    }

    void Awake()
    {
        startupPos = transform.position;
        // The x offset to the target is captured once here and kept for the whole scene.
        startupDelta = transform.position -targetObject.position;
        if(instance!=null){
            Debug.LogError("FollowAndShake and shake is a singleton and can only be used once per scene.");
        }
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        shakeDuration = getShakeDuration();

        // Starting past the duration means no shake runs until startShake is called.
        shakeTime = shakeDuration+1; // start after shake time
        originalConfig = shakeConfig;
    }

    float getShakeDuration(){
        // An empty curve gives duration 0, so a shake with it ends immediately.
        if(shakeConfig.screenShakeModulation.length>0){
            Keyframe lastFrame = shakeConfig.screenShakeModulation.keys[shakeConfig.screenShakeModulation.length-1];
            shakeDuration = lastFrame.time;
        }
        else{
            shakeDuration = 0f;
        }
        return shakeDuration;
    }

    void Update()
    {
        pos = startupPos;
        pos.x = targetObject.position.x + startupDelta.x;
        // The offset applied here is the one computed in the previous frame.
        transform.position = pos + shakeOffsetVector;
        
        if(__testShake){
            __testShake = false;
            startShake();
        }

        if (shakeTime < shakeDuration)
        {
            shakeOffsetVector.x = Random.Range(-shakeConfig.randomShakeStrength, shakeConfig.randomShakeStrength);
            shakeOffsetVector.y = Random.Range(-shakeConfig.randomShakeStrength, shakeConfig.randomShakeStrength);
            shakeOffsetVector.z = Random.Range(-shakeConfig.randomShakeStrength, shakeConfig.randomShakeStrength);
            curveValue = shakeConfig.screenShakeModulation.Evaluate(shakeTime);
            shakeOffsetVector = shakeOffsetVector * curveValue * Time.timeScale;
            shakeTime += Time.deltaTime;
        }
        else
        {
            shakeOffsetVector = Vector3.zero;
        }
    }

    public void startShake(){
        shakeConfig = originalConfig;
        shakeDuration = getShakeDuration();
        shakeTime = 0;
    }
    public void startShake(screenShakeConfig tmpConfig){
        shakeConfig = tmpConfig;
        shakeDuration = getShakeDuration();
        shakeTime = 0;
    }
    
    public void stopShake(){
        shakeDuration = getShakeDuration();
        // Moving the time past the duration makes the next Update zero the offset.
        shakeTime = shakeDuration+1;
    }
}
