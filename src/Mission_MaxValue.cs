/*
 * Tracks progress of one stat's maxing-out mission as a challengeImplementation. addChVal adds
 * progress through increase and then calls calculatePercentage with this class's empty reward and
 * manualReward callbacks. Its stored progress is told apart from other missions by "_" plus the
 * modifier name. Awake sets the static instance and OnDestroy clears it, so Static_addChVal
 * reaches only the most recently woken object and returns false when none is alive.
 */
using UnityEngine;

/// <summary>
/// Script that handels the mission types out of the category 'maxOut'.
/// </summary>
public class Mission_MaxValue : challengeImplementation {

	public CharacterConfig.modifier typeOfMaxOut;

	public static Mission_MaxValue instance;

	/// <summary>
	/// Both callbacks are empty, so completing the mission triggers no reward from this class
	/// itself.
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
		// For a typeOfMaxOut of armor this gives "_armor".
		return "_" + typeOfMaxOut.ToString();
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
		if (Mission_MaxValue.instance != null) {
			Mission_MaxValue.instance.addChVal(val);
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
