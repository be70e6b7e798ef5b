using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class LeaderBoardManager : MonoBehaviour
{
	
	public static LeaderBoardManager Instance;

	string leaderboardID = "High_Score";

	void Awake ()
	{
		if (Instance == null)
		{
			Instance = this;
			StartCoroutine(InitGameServices());
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
	
	public bool IsGameServicesConnected()
	{
#if UNITY_IOS || UNITY_ANDROID
		if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			return true;
		}
#endif
		return false;
	}
	
	
	// Init Leader board
	public IEnumerator InitGameServices()
	{
#if UNITY_IOS || UNITY_ANDROID
		//Listen to UM_GameServiceManager class events
		UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
		
		yield return new WaitForEndOfFrame ();
		ConnectToGameServices();
#endif
		yield break;
	}
	
	public void ConnectToGameServices()
	{
#if UNITY_IOS || UNITY_ANDROID
		UM_GameServiceManager.Instance.Connect();
#endif
	}
	
	// SCOREBOARD
	public void PostScore(int score)
	{
#if UNITY_IOS || UNITY_ANDROID
		if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			UM_GameServiceManager.Instance.SubmitScore(leaderboardID, score);
		} else
		{
			Debug.Log("Leaderboard Not Connected");
		}
#endif
	}
	
	public void ShowAllLeaderBoards()
	{
#if UNITY_IOS || UNITY_ANDROID
		if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			//Show Social Service build in Leaderboard
			//Android - will show Google play services leadrboard
			//iOS will show Game Center leaderboard
			UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
		} else {
			Debug.Log("Leaderboard Not Connected");
		}
#endif
	}
	
	public void ShowLeaderBoard()
	{
#if UNITY_IOS || UNITY_ANDROID
		if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			//Show Social Service build in Leaderboard
			//Android - will show Google play services leadrboard
			//iOS will show Game Center leaderboard
			UM_GameServiceManager.Instance.ShowLeaderBoardUI(leaderboardID);
		} else {
			Debug.Log("Leaderboard Not Connected");
		}
#endif
	}
	
	void OnDestroy ()
	{
#if UNITY_IOS || UNITY_ANDROID
		UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
#endif
	}
	
	//--------------------------------------
	//  GSM EVENTS
	//--------------------------------------
	void OnPlayerConnected() {
		Debug.Log ("Player Connected");
	}
	
	void OnPlayerDisconnected() {
		Debug.Log ("Player Disconnected");
	}
	
	
	void HandleActionScoreSubmitted (UM_LeaderboardResult res) {
#if UNITY_IOS || UNITY_ANDROID
		if(res.IsSucceeded) {
			UM_Score score = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
			Debug.Log("Score submitted, new player high score: " + score.LongScore);
		} else {
			Debug.Log("Score submission failed: " + res.Error.Code  + " / " + res.Error.Description);
		}
#endif
	}
}
