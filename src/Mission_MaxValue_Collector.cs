/*
 * Routes a CharacterConfig.modifier to the matching Mission_MaxValue field set in the inspector
 * and adds one step of progress to it. sAddValue is the static entry point, reaching the instance
 * set in Awake; when no collector exists it logs an error only once per run, using
 * instanceErrorGiven.
 */
using UnityEngine;

public class Mission_MaxValue_Collector : MonoBehaviour {

	public static Mission_MaxValue_Collector instance = null;

	public Mission_MaxValue armor;
	public Mission_MaxValue critChance;
	public Mission_MaxValue critDamage;
	public Mission_MaxValue headHunter;
	public Mission_MaxValue powrupTime;
	public Mission_MaxValue shotDmg;
	public Mission_MaxValue shotRate;

	private static bool instanceErrorGiven;

	void Awake() {
		instance = this;
	}

	public void increasMission(Mission_MaxValue muv) {
		if (muv != null) {
			// Each reported modifier counts as a single step of progress.
			muv.addChVal(1);
		}
		else {
			// An unassigned field loses the progress and only logs a warning.
			Debug.LogWarning("MB: The maxOut of an mission value for a 'Mission_MaxValue' could not be set, script instance missing at '" + this.ToString() + "'");
		}
	}

	public static void sAddValue(CharacterConfig.modifier charModifier) {
		if (instance != null) {
			instance.addValue(charModifier);
		}
		else if (!instanceErrorGiven) {
			Debug.LogError("Missing instance of 'Mission_MaxValue_Collector'. To avoid this Message (hopefully), start from Awake-Scene");
			instanceErrorGiven = true;
		}
	}

	public void addValue(CharacterConfig.modifier charModifier) {
		switch (charModifier) {
			case CharacterConfig.modifier.armor:
				increasMission(armor);
				break;
			case CharacterConfig.modifier.critChance:
				increasMission(critChance);
				break;
			case CharacterConfig.modifier.critDamage:
				increasMission(critDamage);
				break;
			case CharacterConfig.modifier.headHunter:
				increasMission(headHunter);
				break;
			case CharacterConfig.modifier.powrupTime:
				increasMission(powrupTime);
				break;
			case CharacterConfig.modifier.shotDmg:
				increasMission(shotDmg);
				break;
			case CharacterConfig.modifier.shotRate:
				increasMission(shotRate);
				break;
			// Modifiers without a matching field are ignored silently.
			default:
				break;
		}
	}

}
