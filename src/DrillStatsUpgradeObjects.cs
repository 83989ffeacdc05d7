/*
 * Swaps the visible model of each of six drill parts to match its bought sublevel in
 * DrillStats.instance. Every frame, each part with a non-empty prefab array reads its sublevel.
 * Only when that differs from the last spawned value does it pick the prefab at that index,
 * clamped to the last entry, and hand it to its SpawnDrillUpgradeElement. The remembered values
 * start at -1, so the first frame always spawns the current model. A drop in sublevel, such as
 * after resetSubLevels, also triggers a respawn.
 */
using UnityEngine;

public class DrillStatsUpgradeObjects : MonoBehaviour {


    #region DrillHead

    public GameObject[] DrillHeads;
    public SpawnDrillUpgradeElement spawnDrillHead;
    public int __drillHeadLevel;
    /// <summary>
    /// Scratch index reused by all six parts within one Update.
    /// </summary>
    int id;
    /// <summary>
    /// Last sublevel spawned for this part; -1 means nothing has been spawned yet.
    /// </summary>
    int drillHeadLevelOld = -1;
    #endregion

    #region DrillStorage

    public GameObject[] Storages;
    public SpawnDrillUpgradeElement spawnStorages;
    public int __StorageLevel;
    int StorageOld = -1;
    #endregion

    #region DrillSensors

    public GameObject[] Sensors;
    public SpawnDrillUpgradeElement spawnSensors;
    public int __SensorsLevel;
    int SensorsOld = -1;
    #endregion

    #region DrillMotor
    public GameObject[] Motors;
    public SpawnDrillUpgradeElement spawnMotors;
    public int __MotorsLevel;
    int MotorsOld = -1;
    #endregion

    #region DrillAutomatic

    public GameObject[] DrillAutomatics;
    public SpawnDrillUpgradeElement spawnDrillAutomatics;
    public int __DrillAutomaticsLevel;
    int DrillAutomaticsOld = -1;

    #endregion

    #region DrillGearing

    public GameObject[] Gearings;
    public SpawnDrillUpgradeElement spawnGearings;
    public int __GearingsLevel;
    int GearingsOld = -1;

    #endregion

    // Update is called once per frame
    void Update () {
        // DrillHead
        if (DrillHeads.Length > 0)
        {
            // DrillStats.instance must exist whenever this array is non-empty.
            __drillHeadLevel = DrillStats.instance.drillHead.__sublevel;
            if (__drillHeadLevel != drillHeadLevelOld)
            {
                id = __drillHeadLevel;
                // Sublevels beyond the array reuse the last prefab: with four drill heads,
                // sublevel 6 shows index 3.
                if ( id >= DrillHeads.Length)
                {
                    id = DrillHeads.Length - 1;
                }
                drillHeadLevelOld = __drillHeadLevel;
                spawnDrillHead.respawnElement(DrillHeads[id]);
            }
        }
        // Strorage
        if (Storages.Length > 0)
        {
            // Storage models follow the warehouse parameter.
            __StorageLevel = DrillStats.instance.warehouse.__sublevel;
            if (__StorageLevel != StorageOld)
            {
                id = __StorageLevel;
                if (id >= Storages.Length)
                {
                    id = Storages.Length - 1;
                }
                StorageOld = __StorageLevel;
                spawnStorages.respawnElement(Storages[id]);
            }
        }
        // Sensors
        if (Sensors.Length > 0)
        {
            __SensorsLevel = DrillStats.instance.sensors.__sublevel;
            if (__SensorsLevel != SensorsOld)
            {
                id = __SensorsLevel;
                if (id >= Sensors.Length)
                {
                    id = Sensors.Length - 1;
                }
                SensorsOld = __SensorsLevel;
                spawnSensors.respawnElement(Sensors[id]);
            }
        }
        // Motors
        if (Motors.Length > 0)
        {
            __MotorsLevel = DrillStats.instance.motor.__sublevel;
            if (__MotorsLevel != MotorsOld)
            {
                id = __MotorsLevel;
                if (id >= Motors.Length)
                {
                    id = Motors.Length - 1;
                }
                MotorsOld = __MotorsLevel;
                spawnMotors.respawnElement(Motors[id]);
            }
        }
        // DrillAutomatics
        if (DrillAutomatics.Length > 0)
        {
            __DrillAutomaticsLevel = DrillStats.instance.drillAutomatic.__sublevel;
            if (__DrillAutomaticsLevel != DrillAutomaticsOld)
            {
                id = __DrillAutomaticsLevel;
                if (id >= DrillAutomatics.Length)
                {
                    id = DrillAutomatics.Length - 1;
                }
                DrillAutomaticsOld = __DrillAutomaticsLevel;
                spawnDrillAutomatics.respawnElement(DrillAutomatics[id]);
            }
        }
        // Gearings
        if (Gearings.Length > 0)
        {
            __GearingsLevel = DrillStats.instance.gearing.__sublevel;
            if (__GearingsLevel != GearingsOld)
            {
                id = __GearingsLevel;
                if (id >= Gearings.Length)
                {
                    id = Gearings.Length - 1;
                }
                GearingsOld = __GearingsLevel;
                spawnGearings.respawnElement(Gearings[id]);
            }
        }
    }
}
