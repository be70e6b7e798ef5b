/*
 * Drives arena rounds through scripted commands passed to Run ("click", "drag", "release", "wait"
 * in seconds) and checks the results through the GameManager singleton, the player and named UI
 * objects. Each fact begins with Start or StartRound, advances simulated time in steps and asserts
 * positions, texts, scores and object counts at fixed moments. Later asserts in a fact depend on
 * the time already spent by earlier steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : ArenaTest
{
    [Fact]
    public void RoundStartsWithSpawnsCoinsCountdownAndClock()
    {
        Start();
        Run("click PlayButton", "wait 0.5");
        // Half a second after Play the three-second start countdown shows 3, so each later
        // one-second wait moves it down one digit.
        Assert.Equal("3", TextOf("StartingCountdown"));
        GameManager manager = GameManager.Instance;
        Assert.Equal(new Vector2(25, 25), manager.maxSpawnableArea);
        Assert.Equal(21, manager.oppManager.players.Count);
        // With 21 fighters, twenty distinct names other than the default "Player" must be present
        // among them.
        Assert.Equal(20, manager.oppManager.players.Select(p => p.playerName).Distinct().Count(n => n != "Player"));
        // The int casts truncate, so a coordinate of 25.9 counts as 25 and still passes the bound
        // taken from maxSpawnableArea.
        Assert.All(manager.oppManager.players, p => Assert.True(Mathf.Max((int)System.Math.Abs(p.transform.position.x), (int)System.Math.Abs(p.transform.position.z)) <= 25));
        Assert.Equal(21, GameObjectsNamed("SpawnEffect"));
        Run("wait 1");
        Assert.Equal("2", TextOf("StartingCountdown"));
        Run("wait 1");
        Assert.Equal("1", TextOf("StartingCountdown"));
        Assert.Equal(0, GameObjectsNamed("SpawnEffect"));
        // The round clock object exists only after the start countdown has finished.
        Assert.Null(GameObject.Find("RoundCountdown"));
        Assert.False(manager.isRoundActive);
        Run("wait 1");
        Assert.True(manager.isRoundActive);
        Assert.Equal("1:00", TextOf("RoundCountdown"));
        Run("wait 2");
        Assert.Equal("0:58", TextOf("RoundCountdown"));
        // Coin counts are loose ranges because spawning goes on through the round.
        Assert.InRange(manager.coinsParent.childCount, 1, 6);
        Run("wait 40");
        Assert.InRange(manager.coinsParent.childCount, 1, 30);
    }

    /// <summary>
    /// Counts every live object with the exact name, unlike GameObject.Find, which returns at most
    /// one.
    /// </summary>
    static int GameObjectsNamed(string name)
    {
        return Engine.Live.Count(go => go.name == name);
    }

    [Fact]
    public void JoystickMovesAndTurnsThePlayerUntilAWallAndTheCameraFollows()
    {
        StartRound();
        Transform cam = Camera.main.transform;
        // The camera offset is captured before moving, so the equality below shows the camera
        // keeps that exact offset while following.
        Vector3 offset = cam.position - player.transform.position;
        Run("drag 1 0", "wait 1");
        Assert.InRange(player.transform.position.x, 17.4f, 17.6f);
        Assert.Equal(90, player.transform.eulerAngles.y, 1);
        Assert.Equal(offset, cam.position - player.transform.position);
        Run("wait 2");
        // Two more seconds of dragging gain only about 5.5 units, well under the first second's
        // progress, which is where the wall stops the player.
        Assert.InRange(player.transform.position.x, 22.9f, 23.2f);
        Run("release", "drag 0 1", "wait 0.5", "release", "wait 0.5");
        Assert.Equal(0, player.transform.eulerAngles.y, 1);
        Assert.InRange(player.transform.position.z, 3.7f, 3.8f);
        // Lowering the frame rate checks that speed is per second: 0.5 s up reached z about 3.75,
        // and 1 s down at 30 fps reaches about -3.75, both about 7.5 units per second.
        Application.targetFrameRate = 30;
        Run("drag 0 -1", "wait 1", "release");
        Assert.InRange(player.transform.position.z, -3.8f, -3.7f);
    }

    [Fact]
    public void AttackKillsInReachAndPaysByStreakUntilThePowerAttack()
    {
        StartRound();
        // Streak pay is 100, 200, 300 and 400, which sum to the 1000 score asserted after the
        // loop.
        string[] texts = { "+100", "Double Kill\n+200", "Tripple Kill\n+300", "Mega Kill\n+400" };
        for (int kill = 0; kill < 4; kill++)
        {
            KillAhead();
            Assert.Equal(texts[kill], TextOf("IncomeText"));
            // The power attack button becomes interactable only on the fourth kill, when kill
            // equals 3.
            Assert.False(Find<Button>("PowerAttackButton").interactable == (kill < 3));
            Run("wait 0.5");
        }
        Assert.Equal(1000, player.playerStats.playerScore);
        Assert.Equal(4, player.playerStats.kills);
        Assert.Equal(1, Find<Image>("PowerAttackButton").fillAmount);
        Run("drag 1 0", "wait 0.5", "release");
        Assert.True(player.transform.position.x > 12);

        Assert.Contains("Sound: PowerAttack", Run("click PowerAttackButton", "wait 0.1"));
        Assert.NotNull(GameObject.Find("Tornado"));
        Assert.False(Find<Button>("PowerAttackButton").interactable);
        // An opponent walking into the tornado with its sword enabled dies while the player
        // survives.
        OpponentController attacker = SpawnAhead(3.2f);
        Run("wait 0.02");
        attacker.swordCollider.enabled = true;
        Run("wait 0.02");
        Assert.True(attacker.isDead);
        Assert.False(player.isDead);
        // This kill pays only +100, so the streak has restarted rather than continuing as a fifth
        // kill.
        Assert.Equal("+100", TextOf("IncomeText"));
        Assert.Equal(5, player.playerStats.kills);
        // The button fill drains while the tornado lasts and reaches zero once it is gone after
        // about seven seconds.
        Assert.InRange(Find<Image>("PowerAttackButton").fillAmount, 0.01f, 0.99f);
        Run("wait 7");
        Assert.Null(GameObject.Find("Tornado"));
        Assert.Equal(0, Find<Image>("PowerAttackButton").fillAmount);
        Assert.False(SoundManager.Instance.powerAttack.isPlaying);
    }

    /// <summary>
    /// Counts entries for the stats in activePlayers, so 1 means a fighter came back once and was
    /// not added twice.
    /// </summary>
    static int ActiveEntries(PlayerStats stats)
    {
        return GameManager.Instance.oppManager.activePlayers.Count(p => p == stats);
    }

    [Fact]
    public void ATornadoCutsPowerAttacksShortAndEachFighterComesBackIntoPlayOnce()
    {
        StartRound();
        OpponentController rival = SpawnAhead(4);
        player.PowerAttack();
        rival.PowerAttack();
        Run("wait 0.1");
        // Two power attacks four units apart kill both fighters.
        Assert.True(player.isDead && rival.isDead);
        // Deactivating the rival leaves only the player to come back into play.
        rival.gameObject.SetActive(false);
        Run("wait 7.5");
        Assert.Equal(1, ActiveEntries(player.playerStats));

        rival = SpawnAhead(4);
        player.PowerAttack();
        rival.PowerAttack();
        Run("wait 7.5");
        Assert.Equal(1, ActiveEntries(rival.playerStats));
    }

    [Fact]
    public void AnOpponentsSwordKillsThePlayerWhoComesBackThreeSecondsLater()
    {
        StartRound();
        OpponentController attacker = SpawnAhead(2);
        Run("wait 1");
        Assert.True(player.isDead);
        // A dead player's collider is off, so it cannot be hit again until it returns.
        Assert.False(player.GetComponent<BoxCollider>().enabled);
        Assert.Equal(1, attacker.GetComponent<PlayerStats>().kills);
        attacker.gameObject.SetActive(false);
        Run("wait 3");
        Assert.False(player.isDead);
        Assert.Contains(player.playerStats, GameManager.Instance.oppManager.activePlayers);
    }

    [Fact]
    public void TeleportJumpsAheadStopsAtAWallAndCoolsDown()
    {
        StartRound();
        Run("click TeleportButton");
        Assert.False(Find<Button>("TeleportButton").interactable);
        Run("wait 0.3");
        // Each teleport jumps ten units forward along z.
        Assert.InRange(player.transform.position.z, 9.9f, 10.1f);
        // A click 0.3 s after the last jump falls inside the cooldown and leaves the player in
        // place.
        Run("click TeleportButton", "wait 0.5");
        Assert.InRange(player.transform.position.z, 9.9f, 10.1f);
        Run("wait 0.5", "click TeleportButton", "wait 0.3");
        Assert.InRange(player.transform.position.z, 19.9f, 20.1f);
        Run("wait 1", "click TeleportButton", "wait 0.3");
        // From z 20 a full jump would reach 30, but the wall clamps it at 25.
        Assert.InRange(player.transform.position.z, 24.9f, 25.1f);
    }

    [Fact]
    public void ACoinGivesFiveAndGoes()
    {
        StartRound();
        GameObject coin = Object.Instantiate(GameManager.Instance.coin, player.transform.position + Vector3.up, Quaternion.identity);
        string said = Run("wait 0.1");
        Assert.Equal(5, player.playerStats.playerScore);
        // Unity's overloaded == reports a destroyed object as null, which shows the coin was
        // removed on pickup.
        Assert.True(coin == null);
        Assert.Contains("Sound: CoinCollect", said);
    }
}
