/*
 * Runs short screen effects from one shared component: camera shake, weapon kickback, background
 * blink and fade, slow motion, and floating text held as GUI styles. Public entry points clamp the
 * duration to 100 s and turn it into a speed of 1/duration. They then start a coroutine that
 * advances a 0..1 progress by unscaled time, so effects finish at their real-time length even
 * while timeScale is lowered. Floating texts live in the static texts list, which Update ages,
 * moves, resizes and prunes every frame. The Inspector test flags fire each effect once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-text state for one floating label. x and y are GUI screen coordinates, with y counted from
/// the top.
/// </summary>
public class mTextHelper
{
    public float ttl;
    public string text;
    public Color color;
    public float x;
    public float y;
    public float size;
    /// <summary>
    /// Current font size while it eases from twice the target back down to size.
    /// </summary>
    public float tmp_size;
    public GUIStyle style;
    public Vector2 movingDirection;
}

public class screenShake : MonoBehaviour {


	/// <summary>
	/// Latest instance. Awake always overwrites it, so with several components in a scene the last
	/// one to wake wins.
	/// </summary>
	public static screenShake Instance;



	public bool fadingTest;
	private bool old_fadingTest;
	
	public bool blinkTest;
	private bool old_blinkTest;

	public bool shakeTest;
    private bool old_shakeTest;
	
	public bool textTest;
	private bool old_textTest;

	public bool blooping = true;

    public Color bgColor;
    public Color blinkColor;
    private float blinkSpeed = 0.01f;

    public GameObject shakeTarget;
	public Vector3 originalPosition;
	private float shakeSpeed = 0.1f;
	private float slowMoSpeed = 1f;
    private float slowMoStrength = 1f;
    private float shakeStrenght = 0.1f;
    private float colorStrength = 1f;
	private float kickbackSpeed = 1f;
	private float kickbackStrenght = 1f;
	public GameObject kickbackTarget;
	public AudioClip shakeSound;

	
	public float fadingSpeed = 0.01f;
	
	private int vib_config;
	public bool vibrationOn;

    public static bool textEffektsAllowed = true;
	
	public Color[] multiColorFading;
    public bool endlessFading;
	
	public GUIStyle textStyle;
	public Color textColor;
    public Camera textCamera;
	/// <summary>
	/// Static, so texts outlive a change of instance. Finished entries go through textsToDelete
	/// because removing them inside the foreach would break the enumeration.
	/// </summary>
	public static ArrayList texts = new ArrayList();
	private static ArrayList textsToDelete = new ArrayList();	
	
	public bool fadeTextColor = true;
	public bool bumpTextUp = true;
	
	void Awake()
	{
	
		if(Instance != null )
		{
		}
		
	    Instance = this;
	}
	
	void Start()
	{
		// GetInt returns 0 when the key is absent, so vibration is off by default.
		vib_config = PlayerPrefs.GetInt("vib_config");
		
		if(vib_config > 0)
		{
			vibrationOn = true;
		}
		else
		{
			vibrationOn = false;
		}
        if (shakeTarget != null)
        {
            // Base position every shake returns to. It is captured once, so moving shakeTarget
            // later makes each shake snap it back here.
            originalPosition = shakeTarget.transform.localPosition;
        }


		textEffektsAllowed = true;
	}
	
	/// <summary>
	/// Converts per mille of screen width to pixels. For example, 100 on a 1080-pixel-wide screen
	/// gives 108.
	/// </summary>
	int promX(int x)
	{	
		return (int)(((float)Screen.width)*((float)x)/((float)1000.0));
	}
	
	int promY(int y)
	{
		return (int)(((float)Screen.height)*((float)y)/((float)1000.0));
	}

	void Update()
	{
		// Fires only on a false-to-true change. The flag is cleared right after, so ticking it in
		// the Inspector triggers exactly one effect.
		if(blinkTest && !(old_blinkTest))
		{
			colorBlink(1f);
			blinkTest = false;
		}
		old_blinkTest = blinkTest;

		if(fadingTest && !(old_fadingTest))
		{
			colorFade(1f);
			fadingTest = false;
		}
		old_fadingTest = fadingTest;



		if(shakeTest && !(old_shakeTest))
		{
			camShake(1f,0.1f);
			shakeTest = false;
		}
		old_shakeTest = shakeTest;
		
		
		
		if(textTest && !(old_textTest))
		{
            Vector3 pos = Vector3.zero;
			addMovingText("TEST!",100,textColor,2,pos,Vector2.one);
			textTest = false;
		}
		old_textTest = textTest;
		
		 if(texts != null)
		 {

			 foreach(mTextHelper helper in texts)
			 {
			 	// Lifetime uses scaled time but movement is applied per frame. In slow motion a
			 	// text therefore lives longer while still moving the same pixels each frame.
			 	helper.ttl -= Time.deltaTime;
			 	helper.y += helper.movingDirection.y;
			 	helper.x += helper.movingDirection.x;
			 	if (fadeTextColor)
			 		helper.color.a -= 0.01f;
			 	
			 	if (bumpTextUp)
			 	{
			 		// The style gets the size from before this frame's lerp. Each frame closes 2 %
			 		// of the gap, so a bump from 216 to 108 halves its gap about every 34 frames.
			 		helper.style.fontSize = (int)helper.tmp_size;
			 		
			 		helper.tmp_size = Mathf.Lerp(helper.tmp_size,helper.size,0.02f);
			 	}
			 	// Collected rather than removed here because texts is being enumerated.
			 	if (helper.ttl <= 0)
			 	{
			 		textsToDelete.Add(helper);
			 	}
			 }	
		 }
		 
		 if(textsToDelete != null)
		 {
			 foreach(mTextHelper helper in textsToDelete)
			 {
			 	texts.Remove(helper);
			 }	 	 
		 }	
		 textsToDelete.Clear();	
	}
	
	
	
	public void camShake(float duration, float strength)
    {
		if(shakeSound!=null)
        {
            AudioSource.PlayClipAtPoint(shakeSound,transform.position);
        }	
		
		// Durations above 100 s are clamped, which gives a minimum speed of 0.01. A zero duration
		// gives an infinite speed, so the coroutine ends after one frame.
		if(duration > 100f)
		{
			duration = 100f;
		}
		// The speed field is shared, so starting a second shake before the first ends changes the
		// rate of both.
		shakeSpeed = 1/duration;

        shakeStrenght = strength;

        // Earlier shakes are not stopped. Overlapping calls run side by side, and each writes
        // shakeTarget's position.
        StartCoroutine(oneShake());
	}
    public void slowMotion(float duration, float strength)
    {

        if (duration > 100f)
        {
            duration = 100f;
        }
        slowMoSpeed = 1 / duration;
        slowMoStrength = strength;

        StartCoroutine(oneSlowmo());
    }
	
	
	private IEnumerator oneSlowmo()
    {

		float t = 0.001f;
		
		// Dividing by the strength makes the real-time length duration × strength. Duration 2 at
		// strength 0.5 lasts 1 s. Strength 0 makes the speed infinite, so the effect ends after
		// one frame.
		slowMoSpeed = slowMoSpeed/slowMoStrength;
		
		t = 0.001f;
		while(t<1f)
		{
            // Set again every frame, so other changes to timeScale are overridden until the effect
            // ends. Afterwards it is forced to 1, not to any earlier value.
            Time.timeScale = slowMoStrength;
            yield return null;
            t += Time.unscaledDeltaTime * slowMoSpeed;
		}
        Time.timeScale = 1;
	}
	
	
	/*
	 * Fügt der Liste an screenShakes Texte hinzu, die danach nur noch in der update() bearbeitet werden
	 */
	
	public void addMovingText(string text,int sizeProm,Color color,float timeToLife, Vector3 position, Vector2 direction)
	{
		// sizeProm is per mille of screen width. With bumpTextUp the text starts at double size
		// and shrinks toward it. The world position is projected through textCamera, and nothing
		// is added while textEffektsAllowed is false.
		if(textEffektsAllowed)
		{
			mTextHelper newText = new mTextHelper();
			newText.text = text;
			newText.color = color;
			newText.ttl = timeToLife;
			
			newText.style = new GUIStyle(textStyle);
			newText.style.fontSize = promX(sizeProm);
			
			if(bumpTextUp)
			{
				newText.tmp_size = (float)newText.style.fontSize * 2;
				newText.size = (float)newText.style.fontSize;
			}
			else
			{
				newText.tmp_size = (float)newText.style.fontSize;	
			}
			newText.style.normal.textColor = color;
			// Falls back to the main camera once and keeps it for later calls.
			if (textCamera == null)
				textCamera = Camera.main;
			newText.x = textCamera.WorldToScreenPoint(position).x;
			// GUI y starts at the top, so a projected y of 300 on a 1920-pixel-high screen becomes
			// 1620.
			newText.y = Screen.height - textCamera.WorldToScreenPoint(position).y;
			newText.movingDirection = direction;
			
			texts.Add(newText);
		}
	}
	
	private IEnumerator  movingText (string text, int sizeProm , Color color, float timeToLife)
	{
		yield return null;
	}
	
	
	
	
	private IEnumerator oneShake()
    { 
		float t = 0.001f;
		float x = 0f;
		float y = 0f;
		float z = 0f;

	    t = 0.001f;
	    while(t<1f)
	    {
	    	// Offsets span plus or minus half the strength around originalPosition.
	    	x = Random.Range(-0.5f, 0.5f)*shakeStrenght;
	    	y = Random.Range(-0.5f, 0.5f)*shakeStrenght;
            if (shakeTarget != null)
            {
                z = UnityEngine.Random.Range(-0.5f, 0.5f) * shakeStrenght;
                Vector3 position = new Vector3(x, y, z);
                position = position + originalPosition;
                shakeTarget.transform.localPosition = position;
            }
			
			yield return null;
            // Progress advances after the yield using unscaled time, so the shake lasts its
            // real-time duration even in slow motion.
            t += Time.unscaledDeltaTime*shakeSpeed;	
	    }
        if (shakeTarget != null)
        {
            // Restores the captured base position, not the position from before this particular
            // shake.
            shakeTarget.transform.localPosition = originalPosition;
        }
	 }

    public void colorBlink(float duration)
    {
        if (duration > 100f)
        {
            duration = 100f;
        }
        blinkSpeed = 1 / duration;
        StartCoroutine(oneBlink());
    }
    public void colorFade(float duration)
    {
        if (duration > 100f)
        {
            duration = 100f;
        }
        fadingSpeed = 1 / duration;
        StartCoroutine(oneFading());
    }

    public void weaponKickback(float duration, float strenght)
    {
        if (duration > 100f)
        {
            duration = 100f;
        }
        kickbackSpeed = 1 / duration;
        kickbackStrenght = strenght;
        if(kickbackTarget!=null)
            StartCoroutine(oneKickBack());
    }

    private IEnumerator oneKickBack()
    {
        float t = 0.001f;
        // The target jumps kickbackStrenght units along negative local x, then lerps back to the
        // position captured at the start of this call.
        Vector3 startPos = kickbackTarget.transform.localPosition;
        float x = kickbackTarget.transform.localPosition.x;
        float y = kickbackTarget.transform.localPosition.y;
        float z = kickbackTarget.transform.localPosition.z;

        Vector3 kickbackPos = new Vector3(x - kickbackStrenght, y, z);

        kickbackTarget.transform.localPosition = kickbackPos;

        t = 0.001f;
        while (t < 1)
        {
            kickbackTarget.transform.localPosition = Vector3.Lerp(kickbackPos, startPos, t);
            yield return null;
            t += Time.unscaledDeltaTime * kickbackSpeed;
        }
        kickbackTarget.transform.localPosition = startPos;
    }

    private IEnumerator oneBlink()
    {
        float t = 0.001f;
        Color currentColor = Camera.main.backgroundColor;
        // The blink starts on blinkColor at once and eases to bgColor over 1/blinkSpeed seconds,
        // ending exactly on bgColor.
        Camera.main.backgroundColor = blinkColor;
        currentColor = Camera.main.backgroundColor;
        t = 0.001f;
        while (t < 1)
        {
            Camera.main.backgroundColor = Color.Lerp(currentColor, bgColor, t);
            yield return null;
            t += Time.unscaledDeltaTime * blinkSpeed;
        }
        Camera.main.backgroundColor = bgColor;
    }
    /// <summary>
    /// Eases through each multiColorFading colour in turn, starting from whatever the background
    /// currently is. Each step lasts 1/fadingSpeed seconds, and the fade finishes by returning to
    /// bgColor. With endlessFading set, the colour cycle repeats until the flag is cleared (an empty
    /// cycle does not repeat).
    /// </summary>
    private IEnumerator oneFading()
    {
        float t = 0.001f;
        Color currentColor = Camera.main.backgroundColor;
       
        do
        {
            if (multiColorFading != null)
            {
                foreach (Color col in multiColorFading)
                {
                    currentColor = Camera.main.backgroundColor;
                    t = 0.001f;
                    while (t < 1)
                    {
                        Camera.main.backgroundColor = Color.Lerp(currentColor, col, t);
                        yield return null;
                        t += Time.unscaledDeltaTime * fadingSpeed;
                    }
                }
            }
        }
        while (endlessFading == true && multiColorFading != null && multiColorFading.Length > 0);
            t = 0.001f;
            currentColor = Camera.main.backgroundColor;
            while (t < 1)
            {
                Camera.main.backgroundColor = Color.Lerp(currentColor, bgColor, t);
                yield return null;
                t += Time.unscaledDeltaTime * fadingSpeed;
            }
            Camera.main.backgroundColor = bgColor;

    }

    private IEnumerator colorchange()
    {
        while (blooping)
        {

            bgColor.r = UnityEngine.Random.value * colorStrength;
            bgColor.g = UnityEngine.Random.value * colorStrength;
            bgColor.b = UnityEngine.Random.value * colorStrength;
            bgColor.a = 1f;
            Debug.Log("bgColor: " + bgColor);
            float t = 0.001f;
            Color currentColor = Camera.main.backgroundColor;

            while (t < 1)
            {
                Camera.main.backgroundColor = Color.Lerp(currentColor, bgColor, t);
                yield return null;
                t += Time.unscaledDeltaTime * blinkSpeed;
            }
        }
    }
}
