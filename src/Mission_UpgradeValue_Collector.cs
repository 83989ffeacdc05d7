/*
 * Routes upgrade events to mission counters. Callers pass a CharacterConfig.modifier to sAddValue,
 * which forwards it to the live instance. addValue then picks the matching Mission_UpgradeValue
 * slot assigned in the inspector and raises it by one. The instance is set in Awake, so calls that
 * arrive before any collector has woken are dropped, with an error logged once.
 */
using UnityEngine;

public class Mission_UpgradeValue_Collector : MonoBehaviour
{
	public Mission_UpgradeValue armor;
	public Mission_UpgradeValue critChance;
	public Mission_UpgradeValue critDamage;
	public Mission_UpgradeValue drillAutomatic;
	public Mission_UpgradeValue drillHead;
	public Mission_UpgradeValue gearing;
	public Mission_UpgradeValue headHunter;
	public Mission_UpgradeValue motor;
	public Mission_UpgradeValue powrupTime;
	public Mission_UpgradeValue sensors;
	public Mission_UpgradeValue shotDmg;
	public Mission_UpgradeValue shotRate;
	public Mission_UpgradeValue warehouse;

	/// <summary>
	/// Overwritten by each Awake, so the collector that woke last receives all static calls.
	/// </summary>
	public static Mission_UpgradeValue_Collector instance = null;

	/// <summary>
	/// Static, so the missing-instance error is logged at most once per run rather than on every
	/// upgrade event.
	/// </summary>
	private static bool instanceErrorGiven = false;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Each call adds exactly 1f through addChVal, so two events of the same kind add 2.
	/// </summary>
	public void increasMission(Mission_UpgradeValue muv)
	{
		if (muv != null)
		{
			muv.addChVal(1f);
			return;
		}

		// Reached only when the inspector slot is empty; the event is lost, not queued.
		Debug.LogError("The increase of an mission value for '" + muv + "' could not be set, script instance missing at '" + this + "'");
	}

	public static void sAddValue(CharacterConfig.modifier charModifier)
	{
		if (instance != null)
		{
			instance.addValue(charModifier);
		}
		else if (!instanceErrorGiven)
		{
			Debug.LogError("Missing instance of 'Mission_UpgradeValue_Collector'. To avoid this Message (hopefully), start from Awake-Scene");
			instanceErrorGiven = true;
		}
	}

	public void addValue(CharacterConfig.modifier charModifier)
	{
		// Modifier values without a case here fall through silently and change no mission.
		switch (charModifier)
		{
			case CharacterConfig.modifier.armor:
				increasMission(armor);
				break;
			case CharacterConfig.modifier.critChance:
				increasMission(critChance);
				break;
			case CharacterConfig.modifier.critDamage:
				increasMission(critDamage);
				break;
			case CharacterConfig.modifier.drillAutomatic:
				increasMission(drillAutomatic);
				break;
			case CharacterConfig.modifier.drillHead:
				increasMission(drillHead);
				break;
			case CharacterConfig.modifier.gearing:
				increasMission(gearing);
				break;
			case CharacterConfig.modifier.headHunter:
				increasMission(headHunter);
				break;
			case CharacterConfig.modifier.motor:
				increasMission(motor);
				break;
			case CharacterConfig.modifier.powrupTime:
				increasMission(powrupTime);
				break;
			case CharacterConfig.modifier.sensors:
				increasMission(sensors);
				break;
			case CharacterConfig.modifier.shotDmg:
				increasMission(shotDmg);
				break;
			case CharacterConfig.modifier.shotRate:
				increasMission(shotRate);
				break;
			case CharacterConfig.modifier.warehouse:
				increasMission(warehouse);
				break;
		}
	}
}
