/*
 * Fires the ship's weapon. After startDelay, a coroutine instantiates a shot, then reads the fire
 * rate from planeStats to set the wait before the next one and to pick a looping sound for that
 * rate. setEnable gates spawning and switches sound and particles together. Each shot's
 * BulletDamage gets the stat damage, scaled, randomised and boosted by loaded energy cores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class spawnShots : MonoBehaviour {

    public GameObject SpawnObject;
    public float startDelay = 1.0f;
    private float spawnDelay = 0.5f;
    [Range(0.1f, 10.0f)]
    public float  fireRateScale=1.0f;
    public float damageScale = 1.0f;
    [Range(0.0f, 1.0f)]
    public float damageRandomness = 0.2f;

    private planeStats ps;

    public AudioSource shootAudioLoop;


    public ParticleSystem[] shootFx;

    public float __calcShotRate;

    public bool __enabled = true;

    [System.Serializable]
    public class shotSoundConfig
    {
        public float shotRate;
        public AudioClip clip;
    }
    public shotSoundConfig[] soundConfig;

    void Start()
    {
        ps = planeStats.instance;                
    }

    AudioSource a;
    GameObject shot;
    BulletDamage bd;

    /// <summary>
    /// Enabling restarts the fire loop, and StopAllCoroutines keeps a second loop from running next
    /// to an earlier one.
    /// </summary>
    void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(spawn());
    }

    /// <summary>
    /// While disabled, the coroutine keeps running and recalculating the rate; only instantiation
    /// is skipped.
    /// </summary>
    public void setEnable(bool enable)
    {
        __enabled = enable;
        enableAudio(enable);           
        enableFX(enable);
    }

    private void enableFX (bool enable)
    {
        foreach (ParticleSystem fx in shootFx)
        {
            if (enable)
            {
                fx.Play();
            }
            else
            {
                fx.Stop();
            }
        }
    }

    void enableAudio(bool enable)
    {
        if (shootAudioLoop != null)
        {
            if (enable)
            {
                if (shootAudioLoop.isPlaying == false && shootAudioLoop.enabled)
                {
                    shootAudioLoop.Play();
                }
            }
            else
            {
                shootAudioLoop.Stop();
            }
        }
    }

    IEnumerator spawn()
    {
        yield return new WaitForSeconds(startDelay);
        while (true)
        {
            spawn(SpawnObject);
            __calcShotRate = ((float)ps.getWeaponFireRate() * fireRateScale);
            // Shots per second become the wait: a rate of 4 with fireRateScale 1 waits 0.25 s. The
            // rate is reread after every shot, so upgrades apply without a restart.
            spawnDelay = 1.0f/__calcShotRate;
            setFittingSound();
            yield return new WaitForSeconds(spawnDelay);
        }
    }

    void spawn(GameObject go)
    {
        if (__enabled == true)
        {
            shot = Instantiate(go);
            shot.transform.position = transform.position;
            shot.transform.parent = GarbageTag.garbageTransform;

            bd = shot.GetComponent<BulletDamage>();
            if (bd != null)
            {
                // With damageScale 1, a randomness factor of 1.05 and 4 loaded cores, a base
                // damage of 10 becomes 10 × 1.05 × 1.2 = 12.6.
                bd.damage = (ps.getWeaponDamage() * damageScale * getRandomnessFactor() * (1.0 + (double)EnergyCoreBank.getLastLoadedCores() * 0.05));
            }
        }
    }

    /// <summary>
    /// Returns a factor centred on 1 with a total spread of damageRandomness. With 0.2, f lies
    /// between 0 and 0.2, so the factor lies between 0.9 and 1.1.
    /// </summary>
    float getRandomnessFactor()
    {
        float f = Random.Range(0, damageRandomness);
        return 1+ (f - (damageRandomness / 2));
    }

    int selectedID;
    int oldID;
    AudioClip selected;
    /// <summary>
    /// Selects the last entry whose shotRate threshold the current rate exceeds, falling back to
    /// entry 0; thresholds 0, 5 and 10 with a rate of 7 pick entry 1. The clip is swapped only when
    /// the choice changes, and a playing loop is stopped and restarted so the new clip is heard.
    /// </summary>
    void setFittingSound()
    {
        if (soundConfig.Length > 0)
        {
            selectedID = 0;
            int i = 0;
            foreach (shotSoundConfig cfg in soundConfig)
            {
                if (__calcShotRate > cfg.shotRate)
                {
                    selectedID = i;
                }
                i++;
            }

            if (oldID != selectedID)
            {
                bool wasPlaying = shootAudioLoop.isPlaying;
                if (wasPlaying)
                {
                    shootAudioLoop.Stop();
                }
                selected = soundConfig[selectedID].clip;
                shootAudioLoop.clip = selected;
                if (wasPlaying)
                {
                    shootAudioLoop.Play();
                }
                oldID = selectedID;
            }

        }
    }
}
