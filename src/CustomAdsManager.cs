using UnityEngine;

public class CustomAdsManager : MonoBehaviour
{
	public static CustomAdsManager Instance;
	bool isInterstitialReady;
	bool isInterstitialsInited = false;

	void Awake ()
	{
		if (Instance == null)
		{
			Instance = this;
			Initialize();
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	public void Initialize ()
	{
		 InitializeInterstitials();
	}

	public void InitializeInterstitials() 
	{
		if (!isInterstitialsInited) 
		{
			UM_AdManager.OnInterstitialLoaded += HandleOnInterstitialLoaded;
			UM_AdManager.OnInterstitialLoadFail += HandleOnInterstitialLoadFail;
			UM_AdManager.OnInterstitialClosed += HandleOnInterstitialClosed;
#if UNITY_IOS || UNITY_ANDROID
		UM_AdManager.Init ();
#endif
			isInterstitialsInited = true;
		}
#if UNITY_IOS || UNITY_ANDROID
		UM_AdManager.LoadInterstitialAd ();
#endif
	}

	public void StartInterstitial ()
	{
#if UNITY_IOS || UNITY_ANDROID
		UM_AdManager.StartInterstitialAd ();
	#endif
	}

	public void LoadInterstitial ()
	{
#if UNITY_IOS || UNITY_ANDROID
		Debug.Log("Loading Ads");
		UM_AdManager.LoadInterstitialAd ();
	#endif
        }

	public void ShowInterstitial ()
	{
		Debug.Log("Showing Ads");
		if (isInterstitialReady) 
		{
#if UNITY_IOS || UNITY_ANDROID
			UM_AdManager.ShowInterstitialAd ();
#endif
        }
		else 
		{
			LoadInterstitial();
		}
	}

	void HandleOnInterstitialClosed () 
	{
		Debug.Log("Interstitial Ad was closed");
		isInterstitialReady = false;
		LoadInterstitial ();
	}

	void HandleOnInterstitialLoadFail(int errorCode)
	{
		Debug.Log("Interstitial is failed to load. Error Code: " + errorCode);
	}

	void HandleOnInterstitialLoaded()
	{
		Debug.Log("Interstitial ad content ready");
		isInterstitialReady = true;
	}

}
