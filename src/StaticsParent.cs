using UnityEngine;


#region FIREBASE
#if UNITY_ANDROID || UNITY_IOS
using SA.Analytics.Google;
#endif
#endregion

/******************************************************
 *                  Statics PARENT SCRIPT             *
 ******************************************************
 * This script keeps the screen awake, sets the frame   *
 * rate and starts analytics tracking at the beginning  *
 * of the game.                                         *
 * *****************************************************/

public class StaticsParent : MonoBehaviour
{
    public static StaticsParent Instance;
	


    void Awake()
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

       

        DontDestroyOnLoad(this.gameObject);
    }
    // Use this for initialization


	void Initialize ()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;


        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
#if UNITY_IOS || UNITY_ANDROID
            Manager.StartTracking();
#endif
        }
    }

	void Update ()
	{
		
	}
	
}
