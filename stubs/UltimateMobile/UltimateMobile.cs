// Stand-in for the Ultimate Mobile plug-in: interstitial ads (UM_AdManager), game services with
// sign-in and leaderboards (UM_GameServiceManager and the UM_ leaderboard types), its singleton
// pattern (SA.Common.Pattern) and analytics (SA.Analytics.Google). Plain stand-ins for ad, sign-in,
// leaderboard and analytics services: each prints what it does.
using System;
using System.Collections.Generic;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        static T instance;
        public static T Instance { get { return instance ?? (instance = new T()); } }
    }
}

namespace SA.Analytics.Google
{
    public static class Manager
    {
        public static void StartTracking() { Console.WriteLine("Analytics tracking started"); }
    }
}

public static class UM_AdManager
{
    public static event Action OnInterstitialLoaded;
    public static event Action<int> OnInterstitialLoadFail;
    public static event Action OnInterstitialClosed;
    static bool isLoaded;

    public static void Init() { Console.WriteLine("Ads initialized"); }

    public static void LoadInterstitialAd()
    {
        // Loading succeeds at once and OnInterstitialLoadFail is never raised in this stub; the
        // plug-in loads from an ad network and can fail.
        isLoaded = true;
        OnInterstitialLoaded?.Invoke();
    }

    public static void ShowInterstitialAd()
    {
        if (!isLoaded)
        {
            return;
        }
        isLoaded = false;
        Console.WriteLine("Interstitial ad shown");
        // OnInterstitialClosed is raised right after the printed line, where the plug-in raises it
        // when the player closes the ad.
        OnInterstitialClosed?.Invoke();
    }

    /// <summary>Loads an interstitial and shows it once loaded.</summary>
    public static void StartInterstitialAd()
    {
        LoadInterstitialAd();
        ShowInterstitialAd();
    }
}

public enum UM_ConnectionState { DISCONNECTED, CONNECTED }
public enum UM_TimeSpan { ALL_TIME }
public enum UM_CollectionType { GLOBAL }

public class UM_Score
{
    public long LongScore;
}

public class UM_Error
{
    public int Code;
    public string Description;
}

public class UM_Leaderboard
{
    internal long best;
    public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collection) { return new UM_Score { LongScore = best }; }
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded;
    public UM_Leaderboard Leaderboard;
    public UM_Error Error;
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;
    readonly Dictionary<string, UM_Leaderboard> boards = new Dictionary<string, UM_Leaderboard>();

    public UM_ConnectionState ConnectionSate { get; private set; } = UM_ConnectionState.DISCONNECTED;

    public void Connect()
    {
        ConnectionSate = UM_ConnectionState.CONNECTED;
        OnPlayerConnected?.Invoke();
    }

    /// <summary>Keeps the best score of each leaderboard.</summary>
    public void SubmitScore(string leaderboardId, long score)
    {
        if (!boards.TryGetValue(leaderboardId, out UM_Leaderboard board))
        {
            boards[leaderboardId] = board = new UM_Leaderboard();
        }
        board.best = Math.Max(board.best, score);
        ActionScoreSubmitted?.Invoke(new UM_LeaderboardResult { IsSucceeded = true, Leaderboard = board });
    }

    public void ShowLeaderBoardUI(string leaderboardId)
    {
        boards.TryGetValue(leaderboardId, out UM_Leaderboard board);
        Console.WriteLine("Leaderboard " + leaderboardId + ": best score " + (board == null ? 0 : board.best));
    }

    public void ShowLeaderBoardsUI()
    {
        foreach (string id in boards.Keys)
        {
            ShowLeaderBoardUI(id);
        }
    }
}
