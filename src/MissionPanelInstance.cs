/*
 * Exposes the mission panel and its reward widgets through a static instance; reward forwards a
 * timed claim to challenge_RevenueManager and does nothing when no manager exists.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MissionPanelInstance : MonoBehaviour {

	public static MissionPanelInstance instance;

	public GameObject missionCompletetObject, missionCompletetObject2;
	public Image revenueImage;
	public Text revenuValue;

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		instance = null;
	}

	public void reward() {
		if (challenge_RevenueManager.instance != null) {
			challenge_RevenueManager.instance.delayedClaimTimedReward();
		}
	}
}
