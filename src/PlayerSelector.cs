/*
 * Builds a swipeable character carousel. Start makes one copy of each character prefab from cl and
 * lays the copies out one ElementDeltaVector apart. Each frame, Update shifts the row by the
 * fractional offset so that the copy at array index minus the rounded offset sits on
 * selectionCenter, and curves bend and scale every copy by its distance from that center. The
 * offset is never positive: setOffset and setOffset_dirChange clamp or wrap it, and when the
 * rounded index changes they refresh the name, description, play button, ability texts, rarity
 * colours and arrow buttons for the newly focused character. Unlock state lives on each spawned
 * CharacterConfig; it is seeded from pcm at spawn and written back through pcm.setUnlock. The
 * lookup members index spawnedElements, which Start fills, so they need Start to have run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PlayerSelector : MonoBehaviour
{
    /// <summary>
    /// When true, Start only places plain copies at selectionCenter and Update skips all layout and
    /// focus handling.
    /// </summary>
    public bool directLoadMode = false;
    public GameObject abilityBuyableNotification;
    private GameObject[] players;
    public Transform selectionCenter;
    public Transform nextElementCenter;
    public float offset = 0f;
    /// <summary>
    /// Set to the character count minus one, so offset stays within [-maxOffset, 0].
    /// </summary>
    private float maxOffset;
    /// <summary>
    /// Start gives lastIndex this value so the first focus change always differs from it;
    /// getSpawnedObject(minIndex) returns null, so no copy is told it lost focus.
    /// </summary>
    const int minIndex = -999999;
    /// <summary>
    /// World position of element 0 for the current frame.
    /// </summary>
    private Vector3 offsetVector;
    /// <summary>
    /// Spacing between neighbouring elements, measured from selectionCenter to nextElementCenter.
    /// </summary>
    private Vector3 ElementDeltaVector;
    private GameObject[] spawnedElements;
    private GameObject[] spawnedParents;
    bool copyTransformparametersFromSelectionCenter = true;
    bool overlaySelectionCurves = true;
    bool overlayScaleCurve = true;
    /// <summary>
    /// Most curves are evaluated with an element's distance from the center, in element spacings;
    /// yMovementOfSelected is evaluated over Time.time and applies only to the focused copy.
    /// </summary>
    public AnimationCurve scaleCurve, xMovement, yMovement, zMovement, yMovementOfSelected;
    public AudioSource swipeOverSoundsource;
    /// <summary>
    /// Both indices are zero or negative and array positions are their negation; for example,
    /// offset -2.4 rounds to actualIndex -2, which means spawnedElements[2].
    /// </summary>
    private int lastIndex, actualIndex;
    public playerCryptoManager pcm;
    public Button playButton;
    public Button toLeftButton;
    public Button toRightButton;
    /// <summary>
    /// Realtime of the last focus change or lottery start; isSelectionStable compares against it.
    /// </summary>
    float lastChangeTime;
    public bool loadBuyableAbilites = true;
    public bool __spawnDone = false;

    public Text characterNameValue, characterDescription;
    public characterList cl;
    public AbilityImages ai;
    public ShowRarity sr;

    public Text snakeCntDisplay;
    public bool __testUnlock = false;

    public Text charNameText;
    public ParticleSystem buyUnlockFx;
    public AudioSource buyUnlockAudioSource;

    public massSwipe ms;

    public Image[] seldomDisplay;
    public Text[] coloredText;
    public Color ColorNormal;
    public Color ColorSeldom;
    public Color ColorEpic;
    public Color ColorLegendary;

    /// <summary>
    /// The spacing and maxOffset must exist before spawning, and the copies must exist before
    /// setLastSelectionToCenter searches them by name; onNewObjectInFocus then fills the UI for
    /// whatever actualIndex holds.
    /// </summary>
    void Start()
    {
        players = cl.getCharacters();
        spawnedElements = new GameObject[players.Length];
        spawnedParents= new GameObject[players.Length];
        if (!directLoadMode)
        {
            ElementDeltaVector = nextElementCenter.position - selectionCenter.position;
            maxOffset = players.Length - 1;
            lastIndex = minIndex;
            spawnAllSelectableObjects();
            setLastSelectionToCenter();
            onNewObjectInFocus();
            setAnimator(false, spawnedElements[0]);
            __spawnDone = true;
        }
        else
        {
            dummySpawnAllSelectableObjects();
        }


        // Runs in both modes; in directLoadMode actualIndex keeps its default of 0.
        actualizeInterctableButtuns();
    }
    /// <summary>
    /// Passes the prefab, not the spawned copy, of the focused character.
    /// </summary>
    public void setActualGameCharacter()
    {
        cl.setAsSelection(getSelectedObject());
    }

    void Update()
    {
        if (!directLoadMode)
        {
            // Element i is later placed at i*ElementDeltaVector + offsetVector, so with offset -2
            // element 2 lands exactly on selectionCenter.
            offsetVector = selectionCenter.transform.position + ElementDeltaVector * offset;
            moveAllSelectableObjects();
        }
        if (snakeCntDisplay != null)
        {
         }
    // The flag is cleared before the unlock so the debug unlock runs only once per toggle.
    if (__testUnlock)
        {
            __testUnlock = false;
            unlockActualPlayer();
        }
    }
    void setAnimator(bool en, GameObject go)
    {
        if (go != null)
        {
        }
    }
    public void onObjectVanishedOfFokus(GameObject go)
    {
        if (go != null)
        {
            setAnimator(false, go);
        }
    }
    /// <summary>
    /// Reads every display value from the focused spawned copy; the play button is shown only when
    /// that copy is unlocked.
    /// </summary>
    public void onNewObjectInFocus()
    {
        setAnimator(true, getSpawnedObject());
        if (swipeOverSoundsource != null)
        {
            swipeOverSoundsource.Play();
        }

        CharacterConfig cc = getSpawnedObject().GetComponent<CharacterConfig>();
        if (this.characterNameValue != null)
        {
            characterNameValue.text = cc.characterName;
        }
        if (this.characterDescription != null)
        {
            characterDescription.text = cc.charDescription ;
        }
        bool togglePlayButton = getSpawnedAndSelecedObject().GetComponent<CharacterConfig>().isUnlocked;
        if (togglePlayButton)
        {
            playButton.gameObject.SetActive(true);
        }
        else
        {
            playButton.gameObject.SetActive(false);
        }

        if (ms != null)
        {
            if (ms.randomActive)
            {

            }
        }

        // Restarts the two-second window checked by isSelectionStable.
        lastChangeTime =Time.realtimeSinceStartup;

        // Characters that cannot be won in the lottery are passed true to
        // ms.setNoFrictionWhileRandom, and winnable ones false.
        if(!cc.lotterieWinnable)
        {
            ms.setNoFrictionWhileRandom(true);
        }
        else
        {
            ms.setNoFrictionWhileRandom(false);
        }

        // Cleared first so the previous character's ability lines do not stay next to the new
        // ones.
        ai.clearTexts();
        foreach (CharacterConfig.valueModification md in cc.extras)
        {
            ai.setAbilityText(md.value, md.modification);
        }
        sr.setSeldomDisplay(cc.type);
        setSeldomDisplayColor(cc);
        actualizeInterctableButtuns();
    }

    /// <summary>
    /// Reports lottery eligibility of the focused spawned copy.
    /// </summary>
    public bool getLotUnlockable()
    {
        CharacterConfig cc = getSpawnedObject().GetComponent<CharacterConfig>();
        return cc.lotterieWinnable;
    }

    /// <summary>
    /// Returns the prefab from players at the focused position, not the spawned copy.
    /// </summary>
    public GameObject getSelectedObject()
    {
        GameObject go = players[-actualIndex];
        return go;
    }
    public GameObject getSpawnedObject()
    {
        GameObject go = spawnedElements[-actualIndex];
        return go;
    }
    /// <summary>
    /// Takes a zero-or-negative carousel index and returns null when its negation falls outside the
    /// array.
    /// </summary>
    public GameObject getSpawnedObject(int index)
    {
        int i = -index;
        if (i >= spawnedElements.Length || i < 0)
        {
            return null;
        }
        GameObject go = spawnedElements[-index];
        return go;
    }
    /// <summary>
    /// Matches names on the spawned copies but returns the prefab at the same position; the first
    /// match wins, and null means no match.
    /// </summary>
    public GameObject getObjectByName(string name)
    {
        for (int i = 0; i < players.Length; i++)
        {
            CharacterConfig cc = spawnedElements[i].GetComponent<CharacterConfig>();
            if (cc != null)
            {
                if (cc.characterName == name)
                {
                    return players[i];
                }
            }
        }
        return null;
    }
    public GameObject getSpawnedObjectByName(string name)
    {
        for (int i = 0; i < players.Length; i++)
        {
            CharacterConfig cc = spawnedElements[i].GetComponent<CharacterConfig>();
            if (cc!=null)
            {
                if(cc.characterName==name)
                {
                    return spawnedElements[i];
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Each arrow is interactable only when an unlocked character exists further in its direction.
    /// </summary>
    void actualizeInterctableButtuns()
    {

        if(toLeftButton!=null)
        {
            int lUnlock = hasLeftUnlockedPlayer();
            if (lUnlock >= 0)
            {
                toLeftButton.interactable = true;
            }
            else
            {
                toLeftButton.interactable = false;
            }
        }
        if(toRightButton!=null)
        {
            int rUnlock = hasRightUnlockedPlayer();
            if (rUnlock >= 0)
            {
                toRightButton.interactable = true;
            }
            else
            {
                toRightButton.interactable = false;
            }
        }

    }

    public void setLastSelectionToCenter()
    {
        string actualName = cl.getLoadedName();
        setSelectionToCenter(actualName);
    }
    /// <summary>
    /// Walks left from the element beside the focus to the nearest unlocked copy and asks ms to
    /// glide there; durations under 0.01 are raised to 0.01. For example, with focus 3, element 2
    /// locked and element 1 unlocked, it calls setPositionLerping(-1, duration). It does nothing if
    /// none is found.
    /// </summary>
    public void setLeftUnlockedToCenter(float duration)
    {
        int index = -actualIndex - 1;
        
        if (duration < 0.01f)
        {
            duration = 0.01f;
        }
        if (index < 0)
        {
            return;
        }
        for (int i = index; i >= 0; i--)
        {
            CharacterConfig cc = spawnedElements[i].GetComponent<CharacterConfig>();
            if (cc != null)
            {
                
                if (cc.isUnlocked)
                {
                    ms.setPositionLerping(-i, duration);
                    ms.blockMovement(1.0f);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Returns the array position (zero or more) of the nearest unlocked copy left of the focus, or
    /// -1.
    /// </summary>
    public int hasLeftUnlockedPlayer()
    {
        int index = -actualIndex - 1;
        int ret = -1;
        if(index < 0)
        {
            return -1;
        }
        for (int i =index; i >=0; i--)
        {
            CharacterConfig cc = spawnedElements[i].GetComponent<CharacterConfig>();
            if (cc != null)
            {

                if (cc.isUnlocked)
                {

                    return i;
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// Mirror of setLeftUnlockedToCenter, searching toward the end of the array.
    /// </summary>
    public void setRightUnlockedToCenter(float duration)
    {
        int index = -actualIndex + 1;
        if (duration < 0.01f)
        {
            duration = 0.01f;
        }
        if(index>=players.Length)
        {
            return;
        }
        for (int i =index;i< players.Length; i++)
        {
            CharacterConfig cc = spawnedElements[i].GetComponent<CharacterConfig>();
            if (cc != null)
            {

                if (cc.isUnlocked)
                {
                    ms.setPositionLerping(-i,duration);
                    ms.blockMovement(1.0f);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Returns the array position of the nearest unlocked copy right of the focus, or -1.
    /// </summary>
    public int hasRightUnlockedPlayer()
    {
        int index = -actualIndex + 1;
        int ret = -1;
        if (index >= players.Length)
        {
            return -1;
        }
        for (int i = index; i < players.Length; i++)
        {
            CharacterConfig cc = spawnedElements[i].GetComponent<CharacterConfig>();
            if (cc != null)
            {

                if (cc.isUnlocked)
                {

                    return i;
                }
            }
        }
        return -1;
    }


    /// <summary>
    /// Does not stop at the first match, so with duplicate names the last matching position is the
    /// one ms ends up at; an unknown name changes nothing.
    /// </summary>
    public void setSelectionToCenter(string name,bool block=false)
    {
        for (int i = 0; i < players.Length; i++)
        {
            CharacterConfig cc = spawnedElements[i].GetComponent<CharacterConfig>();
            if (cc != null)
            {
                if (cc.characterName == name)
                {
                    ms.setPosition(-i);
                    if (block)
                    {
                        ms.blockMovement(1.0f);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reads the name from the prefab rather than the spawned copy.
    /// </summary>
    public string getSelectedSnakeName()
    {
        CharacterConfig cc = getSelectedObject().GetComponent<CharacterConfig>();
        return cc.characterName;
    }

    /// <summary>
    /// True if the spawned copy is already unlocked or pcm reports it unlocked; an unknown name
    /// gives false.
    /// </summary>
    public bool getUnlockByName(string name)
    {
        for (int i = 0; i < players.Length; i++)
        {
            CharacterConfig cc = spawnedElements[i].GetComponent<CharacterConfig>();
            if (cc != null)
            {
                if (cc.characterName == name)
                {
                    if (cc.isUnlocked)
                    {
                        return true;
                    }
                    if (pcm.getUnlock(name))
                    {
                        return true;
                    }
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same lookup as getSpawnedObject().
    /// </summary>
    public GameObject getSpawnedAndSelecedObject()
    {
        GameObject go = spawnedElements[-actualIndex];
        return go;
    }

    /// <summary>
    /// Clamps to [-maxOffset, 0] and rounds to the focused index. With four characters (maxOffset
    /// 3), 0.5 becomes 0 and -3.7 becomes -3; -1.6 gives actualIndex -2. Mathf.RoundToInt rounds
    /// halves to even, so -2.5 gives -2. The focus callbacks fire only when the rounded index
    /// changes.
    /// </summary>
    public float setOffset(float _offset)
    {
        if (_offset > 0)
            _offset = 0;
        if (_offset < -maxOffset)
            _offset = -maxOffset;
        offset = _offset;
        actualIndex = Mathf.RoundToInt(offset);
        if (lastIndex != actualIndex)
        {
            onObjectVanishedOfFokus(getSpawnedObject(lastIndex));
            onNewObjectInFocus();
        }
        lastIndex = actualIndex;
        return offset;
    }
    /// <summary>
    /// Wraps instead of clamping. With maxOffset 3, 0.2 jumps to -3 and -3.1 jumps to 0; the focus
    /// handling matches setOffset.
    /// </summary>
    public float setOffset_dirChange(float _offset)
    {
        if (_offset > 0)
            _offset = -maxOffset;
        if (_offset < -maxOffset)
            _offset = 0;
        offset = _offset;
        actualIndex = Mathf.RoundToInt(offset);
        if (lastIndex != actualIndex)
        {
            onObjectVanishedOfFokus(getSpawnedObject(lastIndex));
            onNewObjectInFocus();
        }
        lastIndex = actualIndex;
        return offset;
    }

    /// <summary>
    /// True once more than two seconds of real time have passed since the last focus change or
    /// lottery start.
    /// </summary>
    public bool isSelectionStable()
    {
        float ft = Time.realtimeSinceStartup;
        if (ft > 2.0f + lastChangeTime)
        {
            return true;
        }
        return false;
    }
        /// <summary>
        /// Distance from the center is measured in element spacings. At offset -1.5, elements 1 and
        /// 2 are both 0.5 spacings away. Curve outputs are multiplied by the spacing length to turn
        /// them into world units. Scale is taken relative to selectionCenter.
        /// </summary>
        void moveAllSelectableObjects()
    {
        int i;
        Vector3 p;
        Vector3 poff;
        bool yMovementSelected = false;
        float mag = ElementDeltaVector.magnitude;

        poff = Vector3.zero;
        GameObject selectedObject = getSpawnedAndSelecedObject();
        for (i = 0; i < spawnedElements.Length; i++)
        {
            p = (i * ElementDeltaVector) + offsetVector;
            var dVec = (selectionCenter.transform.position - p) / mag;
            if (selectedObject == spawnedElements[i])
            {
                poff.y = yMovementOfSelected.Evaluate(Time.time);
            }
            else
            {
                poff.y = 0;
            }
            if (overlaySelectionCurves)
            {
                p.x += xMovement.Evaluate(dVec.magnitude) * mag;
                p.y += yMovement.Evaluate(dVec.magnitude) * mag+poff.y;
                p.z += zMovement.Evaluate(dVec.magnitude) * mag;
            }
            if (overlayScaleCurve)
            {
                spawnedElements[i].transform.localScale = selectionCenter.localScale * scaleCurve.Evaluate(dVec.magnitude);
            }
            if (spawnedElements[i] != null)
            {
                spawnedElements[i].transform.position = p;
            }

        }
    }

    /// <summary>
    /// Each copy starts at selectionCenter + i*ElementDeltaVector under this object, with its "run"
    /// animator flag cleared. A copy not already unlocked in its prefab takes its unlock state from
    /// pcm.
    /// </summary>
    void spawnAllSelectableObjects()
    {
        Vector3 t = selectionCenter.position;
        for (int i = 0; i < players.Length; i++)
        {
            GameObject go = Instantiate(players[i], t, Quaternion.identity);
            spawnedElements[i] = go;
            spawnedElements[i].transform.SetParent(this.gameObject.transform);
            CharacterConfig cc = spawnedElements[i].GetComponent<CharacterConfig>();
            Animator a = spawnedElements[i].GetComponentInChildren<Animator>();
            if (a != null)
            {
                a.SetBool("run", false);
            }

            if (!cc.isUnlocked)
            {
                
                cc.isUnlocked = getPlayerUnlock(cc.characterName);
                if (!cc.isUnlocked)
                {
                    
                }
            }
            else
            {
            }

            if (copyTransformparametersFromSelectionCenter && spawnedElements[i] != null)
            {
                spawnedElements[i].transform.rotation = selectionCenter.rotation;
                spawnedElements[i].transform.localScale = selectionCenter.localScale;
            }
            t = t + ElementDeltaVector;
        }
        
    }
    /// <summary>
    /// Puts every copy on selectionCenter, with no unlock lookup, rotation or scale copy.
    /// </summary>
    void dummySpawnAllSelectableObjects()
    {
        for (int i = 0; i < players.Length; i++)
        {
             spawnedElements[i] = Instantiate(players[i], selectionCenter.transform.position, Quaternion.identity);
            spawnedElements[i].transform.SetParent(this.gameObject.transform);
        }
    }
    /// <summary>
    /// In lottery mode only a lottery-winnable character is unlocked; otherwise the focused
    /// character is always unlocked. It returns true only if pcm.setUnlock succeeded and the
    /// character was locked before. The UI is refreshed afterwards, and it throws if the focused
    /// copy has no CharacterConfig.
    /// </summary>
    public bool unlockActualPlayer(bool lotterie=false)
    { 
        CharacterConfig cc;
        bool ret = false;
        GameObject go = getSpawnedAndSelecedObject();
        bool oldUnlock = false;
        bool localFlag2 = false;
        cc = go.GetComponent<CharacterConfig>();
        if(cc!=null)
        {
            oldUnlock = cc.isUnlocked;
            string actualName = cc.characterName;
            localFlag2 = cc.lotterieWinnable;
            if (lotterie)
            {
                if (lotterie && localFlag2)
                {
                    ret = pcm.setUnlock(actualName);
                    cc.isUnlocked = true;
                    if (ret)
                    {
                    }
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                ret = pcm.setUnlock(actualName);
                cc.isUnlocked = true;
                if (ret)
                {
                }
            }
            onNewObjectInFocus();
        }
        else
        {
            throw new ArgumentNullException("no Head based configuration");
        }
        return ret&&!oldUnlock;
    }


    /// <summary>
    /// Stores the name under characterList.selectionKey only if pcm.setUnlock succeeded. The
    /// spawned copy is marked unlocked either way, but the effect and sound play only on success
    /// and only when buyUnlockFx is assigned.
    /// </summary>
    public bool unlockPlayerByName(string name)
    {
        GameObject go = getSpawnedObjectByName(name);
        bool ret = false;
        ret = pcm.setUnlock(name);
        setSelectionToCenter(name, true);
        if (ret)
        {
            SecurePlayerPrefs.SetString(characterList.selectionKey, name);
        }
        if (go != null)
        {
            CharacterConfig cc = go.GetComponent<CharacterConfig>();
            if (cc != null)
            {
                cc.isUnlocked = true;
                if(ret)
                {
                    if(buyUnlockFx != null)
                    {
                        buyUnlockFx.Play();
                        buyUnlockAudioSource.Play();
                    }
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// Returns the array position as a float; both the first character and an unknown name give 0.
    /// </summary>
    float getPosByName(string name)
    {
        float ret = 0;
        for (int i = 0; i < players.Length; i++)
        {
            CharacterConfig cc = spawnedElements[i].GetComponent<CharacterConfig>();
            if (cc != null)
            {
                if (cc.characterName == name)
                {
                    ret = i;
                    return ret;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Asks pcm directly, without checking the spawned copies.
    /// </summary>
    public bool getPlayerUnlock(string name)
    {
        return pcm.getUnlock(name);
    }

    void OnDestroy()
    {

    }
    /// <summary>
    /// Resets the stability timer before ms starts the random swipe.
    /// </summary>
    public void startLotterie()
    {
        lastChangeTime = Time.realtimeSinceStartup;
        ms.randomSwipe();
    }

    /// <summary>
    /// Picks the colour by rarity for both the images and the texts; a type outside the four listed
    /// leaves their colours unchanged.
    /// </summary>
    void setSeldomDisplayColor(CharacterConfig cc)
    {
        if (seldomDisplay != null)
        {
            foreach (Image im in seldomDisplay)
            {
                if (cc.type == CharacterConfig.charType.normal)
                {
                    im.color = ColorNormal;
                }
                if (cc.type== CharacterConfig.charType.seldom)
                {
                    im.color = ColorSeldom;
                }
                if (cc.type == CharacterConfig.charType.epic)
                {
                    im.color = ColorEpic;
                }
                if (cc.type == CharacterConfig.charType.legendary)
                {
                    im.color = ColorLegendary;
                }

            }
        }
        if (coloredText != null)
        {
            foreach (Text im in coloredText)
            {
                if (cc.type == CharacterConfig.charType.normal)
                {
                    im.color = ColorNormal;
                }
                if (cc.type == CharacterConfig.charType.seldom)
                {
                    im.color = ColorSeldom;
                }
                if (cc.type == CharacterConfig.charType.epic)
                {
                    im.color = ColorEpic;
                }
                if (cc.type == CharacterConfig.charType.legendary)
                {
                    im.color = ColorLegendary;
                }

            }
        }
    }
}
