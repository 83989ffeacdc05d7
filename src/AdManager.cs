/*
 * Wraps Unity Ads for one scene-wide instance. Callers register a single result callback, then
 * request a rewarded ad. When the ad ends, HandleShowResult turns a finished view into true and a
 * skip or failure into false, and forwards that to the callback. Default ads are shown with no
 * result handling.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

	public static AdManager instance;
	private const string RewardedZoneId = "rewardedVideo";

	public delegate void onAdShown(bool success);
	protected onAdShown AdShownCallback;

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
	}

	/// <summary>
	/// Replaces any earlier callback, so only one listener is kept at a time.
	/// </summary>
	public void setAdCallback(onAdShown callBack){
		AdShownCallback = callBack;
	}

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Checks only the rewarded zone, not the default zone used by ShowDefaultAd.
	/// </summary>
	public bool advertisementAvailable(){
		if (Advertisement.IsReady (RewardedZoneId)) {
			return true;
		}
		return false;
	}

	public void ShowDefaultAd()
	{
		if (!Advertisement.IsReady())
		{
			Debug.Log("Ads not ready for default zone");
			return;
		}

		Advertisement.Show();
	}

	public void ShowRewardedAd()
	{
		if (!Advertisement.IsReady(RewardedZoneId))
		{
			Debug.Log(string.Format("Ads not ready for zone '{0}'", RewardedZoneId));
			return;
		}
		
		var options = new ShowOptions { resultCallback = HandleShowResult };
		
		Advertisement.Show(RewardedZoneId, options); 
	}
	
	void  HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			myHandleAdvertisementResult(true);
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			myHandleAdvertisementResult(false);
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			myHandleAdvertisementResult(false);
			break;
		}
	}

	/// <summary>
	/// Fires the registered callback twice, first with false and then with true, without showing
	/// any ad.
	/// </summary>
	public void callCallbackTest(){
		if (AdShownCallback != null) {
			AdShownCallback (false);
		}
		if (AdShownCallback != null) {
			AdShownCallback (true);
		}
	}

	void myHandleAdvertisementResult(bool success){
		if (AdShownCallback != null) {
			AdShownCallback (success);
		}
	}
}
