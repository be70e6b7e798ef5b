/*
 * Checks the persistent singletons, muting, voice choice, leaderboard and the ad and reward flow,
 * reading side effects from the text that Start and Run return, where lines such as "Sound: X" or
 * analytics and ad messages mark what happened. PlayerPrefs values set before Start decide the
 * state the game begins in, and mute state is read back from PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : ArenaTest
{
    [Fact]
    public void TheStaticsKeepTheScreenAwakeAtSixtyFramesAndSurviveSceneLoadsOnce()
    {
        string said = Start();
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Contains("Analytics tracking started", said);
        GameConstants constants = GameConstants.Instance;
        // Going to character selection and back reloads the main menu; the same GameConstants
        // instance, single copies of the statics and no new analytics line show nothing is
        // duplicated or restarted.
        said = Run("click ChangeCharacterButton", "click BackButton", "wait 0.1");
        Assert.Same(constants, GameConstants.Instance);
        Assert.Equal(1, Engine.Live.Count(go => go.name == "StaticsParent"));
        Assert.Equal(1, Engine.Live.Count(go => go.name == "SoundManager"));
        Assert.DoesNotContain("Analytics", said);
    }

    [Fact]
    public void MuteSilencesEverySoundIsKeptAcrossStartsAndUnmuteStartsTheMusic()
    {
        Assert.Contains("Sound: BgMusic", Start());
        // The click sound still plays because it sounds before muting takes effect.
        Assert.Contains("Sound: ButtonClick", Run("click MuteButton"));
        Assert.Equal("SoundOff", Find<Image>("MuteButton").sprite.name);
        Assert.DoesNotContain("Sound:", Run("click IncRoundTimeButton"));
        // A fresh start stays silent, so the mute choice is kept between starts.
        Assert.DoesNotContain("Sound:", Start());
        Assert.Equal("SoundOff", Find<Image>("MuteButton").sprite.name);
        StartRound();
        string said = Run("click TeleportButton", "wait 0.5", "click AttackButton", "wait 0.6");
        OpponentController attacker = SpawnAhead(2);
        said += Run("wait 1");
        Assert.True(player.isDead);
        Assert.DoesNotContain("Sound:", said);
        attacker.gameObject.SetActive(false);

        // Unmuting from the pause screen restarts the background music and stores 0 under
        // MuteCondition.
        Assert.Contains("Sound: BgMusic", Run("click PauseButton", "click MuteButton"));
        Assert.Equal("SoundOn", Find<Image>("MuteButton").sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("MuteCondition"));
        // Three seconds let the killed player come back before unpausing, so the teleport can play
        // its sound.
        Run("wait 3", "click PauseButton");
        Assert.Contains("Sound: Teleport", Run("click TeleportButton"));
    }

    [Fact]
    public void TheVoiceFollowsTheCharactersGender()
    {
        StartRound();
        // The default character has a female voice; SelectedCharacter 1 switches to a male one.
        Assert.False(player.playerSoundManager.isMale);
        Assert.Contains("Sound: FemaleAttack", Run("click AttackButton", "wait 0.1"));
        PlayerPrefs.SetInt("SelectedCharacter", 1);
        StartRound();
        Assert.True(player.playerSoundManager.isMale);
        Assert.Contains("Sound: MaleAttack", Run("click AttackButton", "wait 0.6"));
        SpawnAhead(2);
        Assert.Contains("Sound: MaleDeath1", Run("wait 1"));
    }

    [Fact]
    public void TheLeaderboardButtonAppearsOnceConnectedAndShowsTheBoard()
    {
        Start();
        Assert.NotNull(GameObject.Find("LeaderboardButton"));
        Assert.Matches("Leaderboard High_Score: best score [0-9]+", Run("click LeaderboardButton"));
    }

    [Fact]
    public void EveryThirdRoundShowsAnInterstitialPostsTheTotalScoreAndTheAdDoublesTheReward()
    {
        // RoundWithoutAds 1 makes the first round raise it to 2 without an ad, and the second
        // round show one and reset it to 0.
        PlayerPrefs.SetInt("Score", 5000000);
        PlayerPrefs.SetInt("RoundWithoutAds", 1);
        Assert.Contains("Interstitial ad content ready", Start());
        // Two clicks shorten the round so that 35.1 s covers the three-second countdown and the
        // whole round.
        string said = Run("click DecRoundTimeButton", "click DecRoundTimeButton", "click PlayButton", "wait 35.1");
        Assert.DoesNotContain("Interstitial ad shown", said);
        Assert.Equal(2, PlayerPrefs.GetInt("RoundWithoutAds"));
        said = Run("click PlayAgainButton", "wait 35.1");
        Assert.Contains("Interstitial ad shown", said);
        Assert.Equal(0, PlayerPrefs.GetInt("RoundWithoutAds"));
        Assert.Contains("Score submitted, new player high score: " + GameConstants.Instance.SCORE, said);

        int kanji = GameConstants.Instance.KANJI, gained = int.Parse(TextOf("GainedKanji"));
        Assert.Contains("Ad shown: rewardedVideo", Run("click DoubleRewardButton"));
        // The rewarded ad adds the gained amount a second time, and the button is removed once
        // used.
        Assert.Equal(kanji + gained, GameConstants.Instance.KANJI);
        Assert.Equal((kanji + gained).ToString(), TextOf("CurrentKanji"));
        Assert.Null(GameObject.Find("DoubleRewardButton"));
    }
}
