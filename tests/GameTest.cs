using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, on fresh PlayerPrefs, and reads what it prints.</summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        File.Delete("PlayerPrefs.txt");
        Console.SetOut(output);
    }

    /// <summary>Starts the program into the main menu; prefs set before it are what a phone kept.</summary>
    protected string Start()
    {
        int from = output.GetStringBuilder().Length;
        Shell.Start();
        return output.ToString().Substring(from);
    }

    /// <summary>Runs commands as typed at the start and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Shell.Execute(command);
        }
        return output.ToString().Substring(from);
    }

    protected static T Find<T>(string name)
    {
        return Shell.Find<T>(name);
    }

    protected static string TextOf(string name)
    {
        return Find<Text>(name).text;
    }
}

/// <summary>A round with the crowd of opponents taken out of play, so each test sets up its own fight.</summary>
public abstract class ArenaTest : GameTest
{
    protected PlayerController player;

    /// <summary>Starts a round and, during the countdown, puts the player at (10, 0, 0) facing +z.</summary>
    protected void StartRound(bool withCrowd = false)
    {
        Start();
        Run("click PlayButton", "wait 2.9");
        player = GameManager.Instance.playerController;
        player.transform.position = new Vector3(10, 0, 0);
        player.transform.rotation = Quaternion.identity;
        foreach (PlayerStats p in GameManager.Instance.oppManager.players)
        {
            if (!withCrowd && !p.isLocalPlayer)
            {
                p.transform.position = new Vector3(-20, 0, -20);
                p.gameObject.SetActive(false);
            }
        }
        GameManager.Instance.coinsParent.gameObject.SetActive(withCrowd);
        player.playerStats.playerScore = 0;
        Run("wait 0.2");
        Assert.True(GameManager.Instance.isRoundActive);
    }

    /// <summary>A new opponent standing that far ahead of the player, facing it.</summary>
    protected OpponentController SpawnAhead(float distance)
    {
        OpponentManager manager = GameManager.Instance.oppManager;
        manager.SpawnOpponent();
        OpponentController opponent = manager.players[manager.players.Count - 1].GetComponent<OpponentController>();
        opponent.transform.position = player.transform.position + player.transform.forward * distance;
        opponent.transform.LookAt(player.transform.position);
        return opponent;
    }

    /// <summary>Cuts down a new opponent ahead with the attack button, then takes it out of play.</summary>
    protected void KillAhead()
    {
        OpponentController victim = SpawnAhead(2);
        Run("click AttackButton", "wait 0.1");
        Assert.True(victim.isDead);
        victim.gameObject.SetActive(false);
    }
}
