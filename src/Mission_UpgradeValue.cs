/*
 * Tracks progress of one stat's upgrade mission as a challengeImplementation. addChVal passes the
 * amount to increase and then lets calculatePercentage check completion with the empty reward and
 * manualReward callbacks. The storage key gains "_" plus the upgrade type, so missions for
 * different stats keep separate progress. Static_addChVal goes through the static instance set in
 * Awake and cleared in OnDestroy, and returns false when no instance is alive.
 */
using UnityEngine;

/// <summary>
/// Script that handels the mission types out of the category 'upgradeValue'.
/// </summary>
public class Mission_UpgradeValue : challengeImplementation {


	public CharacterConfig.modifier typeOfUpgrade;

	public static Mission_UpgradeValue instance;

	/// <summary>
	/// Empty, so finishing the mission grants nothing from this class itself.
	/// </summary>
	void reward() {

	}

	void manualReward() {

	}

	/// <summary>
	/// Collects the additional information (at the moment the config type). Used to create a player-non-visible
	/// extension of the name for the PlayerPrefs/SecurePlayerPrefs.
	/// </summary>
	/// <returns>the name extension: '_' + config type:to string.</returns>
	/// <remarks>Should be overritten in deriving types.</remarks>
	public override string getKeyNameExtenstion() {
		// For a typeOfUpgrade of shotRate this gives "_shotRate".
		return "_" + typeOfUpgrade.ToString();
	}

	/// <summary>
	/// Adds a value the the current progress.
	/// </summary>
	/// <param name="val">The value.</param>
	public void addChVal(float val) {
		increase(val);
		calculatePercentage(reward, manualReward);
	}

	/// <summary>
	/// Static accessor to the private instance that searches for a private member instance in the calling object,
	/// increases the private members + calls the calculatePercentage function.
	/// </summary>
	/// <param name="val">The value.</param>
	/// <returns>true if private member instance could be found false otherwise.</returns>
	public static bool Static_addChVal(float val) {
		if (Mission_UpgradeValue.instance != null) {
			Mission_UpgradeValue.instance.addChVal(val);
			return true;
		}
		else {
			return false;
		}
	}

	void Awake() {
		instance = this;

	}
	void OnDestroy() {
		instance = null;
	}
}
