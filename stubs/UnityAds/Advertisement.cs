// Stand-in for the Unity Ads service (UnityEngine.Advertisements): a plain stand-in. Once
// initialized, showing an ad prints that it was shown and reports that it finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool isInitialized;

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (isInitialized)
            {
                Console.WriteLine("Ad shown: " + placementId);
            }
            showOptions.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
