/*
 * Checks rules inside a round: leaderboard rows and the leader's star, kill streaks and rage, the
 * pause panel, how opponents move and fight on their own, and the results at the end. Most tests
 * use ArenaTest.StartRound, which puts the player at (10, 0, 0) facing +z and hides the crowd,
 * then add fights with SpawnAhead or KillAhead; the crowd test keeps everyone. Time passes only
 * through wait commands, and waits of 0.0167 s serve as single frames at about 60 per second.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundRulesTests : ArenaTest
{
    /// <summary>
    /// Reads leaderboard row n (LB1 to LB5) as rank, name, score and background sprite, e.g. 2
    /// Bot20 2000 RowDefault.
    /// </summary>
    string Row(int row)
    {
        return TextOf("LB" + row + "Rank") + " " + TextOf("LB" + row + "Name") + " " + TextOf("LB" + row + "Score") + " " + Find<Image>("LB" + row).sprite.name;
    }

    [Fact]
    public void LeaderboardRowsAtTheTopMiddleAndLastPlaceAndTheLeadersStar()
    {
        StartRound();
        OpponentManager manager = GameManager.Instance.oppManager;
        List<PlayerStats> opponents = manager.players.Where(p => !p.isLocalPlayer).ToList();
        // Opponent i becomes Bot(20 - i) with 2000 - 100·i points, so Bot14 (i = 6) has 1400; the
        // last case ranks the player 21st, which shows there are 20 opponents.
        for (int i = 0; i < opponents.Count; i++)
        {
            opponents[i].playerName = "Bot" + (20 - i);
            opponents[i].playerScore = 2000 - 100 * i;
        }
        player.playerStats.playerScore = 5000;
        manager.SortOpponents();
        Run("wait 0.02");
        Assert.Equal(new[] { "1 Player 5000 RowPlayer", "2 Bot20 2000 RowDefault", "3 Bot19 1900 RowDefault", "4 Bot18 1800 RowDefault", "5 Bot17 1700 RowDefault" },
            Enumerable.Range(1, 5).Select(Row));
        // The star hovers 6 units above the leader, here the player at (10, 0, 0).
        Assert.Equal(player.transform.position + new Vector3(0, 6, 0), GameObject.Find("LeaderStar").transform.position);

        // 1450 ranks the player 7th, below Bot15's 1500, so the board shows the top three, then
        // the player's row marked RowPlayer, then the next place down.
        player.playerStats.playerScore = 1450;
        // These rows are read with no wait, so SortOpponents updates them at once.
        manager.SortOpponents();
        Assert.Equal(new[] { "1 Bot20 2000 RowDefault", "2 Bot19 1900 RowDefault", "3 Bot18 1800 RowDefault", "7 Player 1450 RowPlayer", "8 Bot14 1400 RowDefault" },
            Enumerable.Range(1, 5).Select(Row));

        // In last place there is no row below, so rows 1 to 4 show the top four and row 5 the
        // player.
        player.playerStats.playerScore = -1;
        manager.SortOpponents();
        Assert.Equal(new[] { "1 Bot20 2000 RowDefault", "2 Bot19 1900 RowDefault", "3 Bot18 1800 RowDefault", "4 Bot17 1700 RowDefault", "21 Player -1 RowPlayer" },
            Enumerable.Range(1, 5).Select(Row));
    }

    [Fact]
    public void StreakEndsAfterFourSecondsAndOpponentsGrowRageByRandomSteps()
    {
        StartRound();
        // Two kills 0.6 s apart, then 4.1 s with none, reset the streak to zero while the power
        // attack keeps the 0.3 those kills filled.
        KillAhead();
        Run("wait 0.6");
        KillAhead();
        Run("wait 4.1");
        Assert.Equal(0, player.playerStats.consecutiveKills);
        Assert.Equal(0.3f, Find<Image>("PowerAttackButton").fillAmount, 3);
        // StartRound zeroed the score, so 400 after three kills, with the last paying 100, means
        // the first two paid 300 together.
        KillAhead();
        Assert.Equal("+100", TextOf("IncomeText"));
        Assert.Equal(400, player.playerStats.playerScore);

        // A bot hidden by KillAhead is scored directly: one KillingPrice raises its streak by 1 or
        // 2 and sets rage to the same value.
        PlayerStats bot = GameManager.Instance.oppManager.players.First(p => !p.gameObject.activeSelf);
        bot.KillingPrice();
        Assert.InRange(bot.consecutiveKills, 1, 2);
        Assert.Equal(bot.consecutiveKills, bot.rage);
        // Six calls of at least 1 each would pass 6, so exactly 5 means the streak stops at 5,
        // where rage is ready; the player's income text stays unchanged.
        for (int kill = 0; kill < 5; kill++)
        {
            bot.KillingPrice();
        }
        Assert.Equal(5, bot.consecutiveKills);
        Assert.True(bot.isRageReady);
        Assert.Equal("+100", TextOf("IncomeText"));
    }

    [Fact]
    public void PauseShowsAndHidesThePanelAndItsButtonsQuitOrRestart()
    {
        StartRound();
        Assert.Null(GameObject.Find("PausePanel"));
        Run("click PauseButton");
        Assert.NotNull(GameObject.Find("PausePanel"));
        Run("click PauseButton");
        Assert.Null(GameObject.Find("PausePanel"));
        GameManager first = GameManager.Instance;
        // Restart builds a new GameManager and begins again from the 3-second countdown; Quit then
        // returns to the main menu.
        Run("click PauseButton", "click RestartButton", "wait 0.1");
        Assert.NotSame(first, GameManager.Instance);
        Assert.Equal("3", TextOf("StartingCountdown"));
        Assert.Contains("Scene: MainMenu", Run("click PauseButton", "click QuitButton", "show"));
    }

    [Fact]
    public void OpponentsSeekChaseTeleportFightRageAndComeBackByThemselves()
    {
        StartRound(withCrowd: true);
        List<PlayerStats> bots = GameManager.Instance.oppManager.players.Where(p => !p.isLocalPlayer).ToList();
        bool teleported = false, powerAttacked = false, cameBack = false;
        HashSet<PlayerStats> died = new HashSet<PlayerStats>();
        Dictionary<PlayerStats, Vector3> last = bots.ToDictionary(b => b, b => b.transform.position);
        // Runs up to 1500 frames and stops once all three behaviours have been seen. A jump over
        // 0.3 in one frame counts as a teleport, since chasing at 7.5 units per second covers
        // about 0.125 per frame.
        for (int frame = 0; frame < 1500 && !(teleported && powerAttacked && cameBack); frame++)
        {
            Run("wait 0.0167");
            foreach (PlayerStats bot in bots)
            {
                teleported |= bot.isPlayerActive && Vector3.Distance(last[bot], bot.transform.position) > 0.3f;
                powerAttacked |= bot.isPlayerOnPowerAttack;
                // A bot seen inactive and later active again has come back by itself.
                cameBack |= died.Contains(bot) && bot.isPlayerActive;
                if (!bot.isPlayerActive)
                {
                    died.Add(bot);
                }
                last[bot] = bot.transform.position;
                // Name labels keep a 45 degree tilt about x, within 1 degree, throughout.
                Assert.Equal(45, bot.GetComponent<OpponentController>().nameText.transform.eulerAngles.x, 1);
            }
        }
        Assert.True(teleported && powerAttacked && cameBack);
        Assert.True(bots.Sum(b => b.kills) >= died.Count);
    }

    [Fact]
    public void AnOpponentChasesAtOnePaceAtAnyFrameRateAndDropsATargetThatGetsFarAway()
    {
        StartRound();
        // At 30 frames per second, once the rival picks its target it covers 0.75 units in 0.1 s,
        // that is 7.5 units per second.
        Application.targetFrameRate = 30;
        OpponentController rival = SpawnAhead(4.8f);
        while (rival.selectedOpponentToAttack == null)
        {
            Run("wait 0.03");
        }
        Vector3 from = rival.transform.position;
        Run("wait 0.1");
        Assert.Equal(0.75f, Vector3.Distance(from, rival.transform.position), 2);

        Application.targetFrameRate = 60;
        // With the two now 40 units apart at 60 frames per second, the rival must drop its target
        // within 120 frames, about 2 s.
        player.transform.position = new Vector3(20, 0, 0);
        rival.transform.position = new Vector3(-20, 0, 0);
        for (int frame = 0; frame < 120 && rival.selectedOpponentToAttack != null; frame++)
        {
            Run("wait 0.0167");
        }
        Assert.Null(rival.selectedOpponentToAttack);
    }

    /// <summary>
    /// Steps single frames until the end panel appears and returns everything printed meanwhile,
    /// such as sound cues.
    /// </summary>
    string WaitForTheEnd()
    {
        string said = "";
        while (GameObject.Find("EndGamePanel") == null)
        {
            said += Run("wait 0.0167");
        }
        return said;
    }

    [Fact]
    public void RoundEndShowsResultsPaysThePlacingBonusAndOffersTheEndButtons()
    {
        Start();
        // Two decreases make a 30 s round; after 26.5 s the clock reads 0:07, which fits a 3 s
        // start countdown: 30 - 23.5 = 6.5 s left, shown rounded up.
        Run("click DecRoundTimeButton", "click DecRoundTimeButton", "click PlayButton", "wait 26.5");
        Assert.Equal("0:07", TextOf("RoundCountdown"));
        PlayerStats stats = GameManager.Instance.playerController.playerStats;
        // A score of 100000 puts the player first, which pays a 500 bonus on top of 10 per kill;
        // on fresh prefs the kanji total equals that gain.
        stats.playerScore = 100000;
        GameManager.Instance.oppManager.SortOpponents();
        string said = WaitForTheEnd();
        Assert.False(GameManager.Instance.isRoundActive);
        // Ending the round stops the player's run animation and clears every opponent's target.
        Assert.False(GameManager.Instance.playerController.playerAnimator.GetBool("isRunning"));
        Assert.All(GameManager.Instance.oppManager.players.Select(p => p.GetComponent<OpponentController>()).Where(o => o != null), o => Assert.Null(o.selectedOpponentToAttack));
        Assert.Contains("Sound: RoundComplete", said);
        Assert.Equal(stats.kills.ToString(), TextOf("Kills"));
        Assert.Equal("1", TextOf("Order"));
        Assert.Equal((stats.kills * 10 + 500).ToString(), TextOf("GainedKanji"));
        Assert.Equal(TextOf("GainedKanji"), TextOf("CurrentKanji"));
        Assert.Equal(stats.playerScore.ToString(), TextOf("CurrentScore"));
        // Play Again is absent right at the end, and Home is present 2 s later.
        Assert.Null(GameObject.Find("PlayAgainButton"));
        Run("wait 2");
        Assert.NotNull(GameObject.Find("HomeButton"));

        Run("click PlayAgainButton");
        WaitForTheEnd();
        stats = GameManager.Instance.playerController.playerStats;
        int order = int.Parse(TextOf("Order"));
        // For places 1 to 10 the bonus is half of 1000 minus 100 per place below first: 3rd gives
        // (1000 - 200) / 2 = 400, and 11th or lower gives nothing.
        int bonus = order > 10 ? 0 : (1000 - (order - 1) * 100) / 2;
        Assert.Equal((stats.kills * 10 + bonus).ToString(), TextOf("GainedKanji"));
        // The shown score adds this round's points to the 100000 from the first round.
        Assert.Equal((100000 + stats.playerScore).ToString(), TextOf("CurrentScore"));
        Assert.Contains("Scene: MainMenu", Run("wait 2", "click HomeButton", "show"));
    }
}
