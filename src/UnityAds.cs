/*
 * Initializes Unity Ads and shows rewarded videos from the "rewardedVideo" placement. The show
 * callback tells the reward code in whichever of two named scene objects is present, and records
 * whether the video finished.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour
{
	public static UnityAds Instance;

	private string gameID = "YOUR_UNITY_ADS_GAME_ID";

	public bool isVideoShownCompletely;
	// Use this for initialization
	void Awake ()
	{
		if (Instance == null)
		{
			Instance = this;
			// The second argument turns test mode off.
			Advertisement.Initialize(gameID, false);
		}
		else
		{
			Destroy(this.gameObject);
		}
		
	}


	public void ShowAd()
	{
		var options = new ShowOptions { resultCallback = HandleShowResult };
		
		Advertisement.Show("rewardedVideo", options);
	}

	private void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished) 
		{
			Debug.Log ("Video completed - Offer a reward to the player");
			// The character select object is checked first. The end game panel gets the reward
			// only when that object is absent, so at most one is notified.
			if(GameObject.Find("CharacterSelectManager"))
			{
				GameObject.Find("CharacterSelectManager").GetComponent<CharacterSelectionManager>().VideoCompleted();
			}
			else if (GameObject.Find("EndGamePanel"))
			{
				GameObject.Find("EndGamePanel").GetComponent<RewardSysem>().AdWatchedForReward();
			}
			
			isVideoShownCompletely = true;
		} 
		else if (result == ShowResult.Skipped)
		{
			// Skipped and Failed both clear the flag, so it is true only after a finished video.
			isVideoShownCompletely = false;
		} 
		else if (result == ShowResult.Failed) 
		{
			isVideoShownCompletely = false;
		}
	}

}
