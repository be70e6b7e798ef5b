/*
 * Keeps a character's score, kill count, kill streak and rage, and turns each kill reported to
 * KillingPrice into points and rage. Each kill restarts a 4 second timer that zeros the streak, so
 * the streak only grows with quick kills, and it is capped at 5. For the local player rage feeds
 * the UI fill bar. For bots it sets isRageReady, which OpponentController polls every 2 seconds to
 * start a power attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    public bool isLocalPlayer;

    [HideInInspector]
    public PlayerController playerController;
    
    public string playerName;
    public int playerScore;
    public int kills;
    public bool isPlayerActive = true;
    public bool isPlayerOnPowerAttack;

    public int consecutiveKills;
    private Coroutine consecutiveCoroutine;
    private float consecutiveKillTreshold = 4f;

    public bool isRageReady;
    public int rage;
    private float rageTreshold = 20f;
    private int oppRandomKillMultiplier;

    // Start is called before the first frame update
    void Start()
    {
        // The rage needed for a full bar scales with the round time multiplier; a multiplier of 2
        // gives 20.
        rageTreshold = 10 * GameConstants.Instance.ROUNDTIMEMULTIPLIER;

        if (isLocalPlayer)
        {
            if (PlayerPrefs.HasKey("PlayerName"))
            {
                playerName = PlayerPrefs.GetString("PlayerName");
            }
            else
            {
                playerName = "Player";
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void KillingPrice()
    {
        if (isPlayerOnPowerAttack)
        {
            // During a power attack the streak is pinned at 1 and its timer stopped, so each kill
            // there earns a flat 100 points and no rage.
            consecutiveKills = 1;

            if (consecutiveCoroutine != null)
            {
                StopCoroutine(consecutiveCoroutine);
                consecutiveCoroutine = null;
            }
        }
        else
        {
            if (isLocalPlayer)
            {
                consecutiveKills++;
                consecutiveKills = Mathf.Min(consecutiveKills, 5);
            }
            else
            {
                if (consecutiveKills < 5)
                {
                    // The int overload excludes 3, so a bot's streak grows by 1 or 2 per kill;
                    // from 4 it may reach 6 and is clamped back to 5.
                    oppRandomKillMultiplier = Random.Range(1, 3);
                    consecutiveKills += oppRandomKillMultiplier;
                    consecutiveKills = Mathf.Min(consecutiveKills, 5);
                }
                else
                {
                    consecutiveKills = 5;
                }
            }
            
            if (consecutiveCoroutine != null)
            {
                StopCoroutine(consecutiveCoroutine);
                consecutiveCoroutine = null;
            }
            consecutiveCoroutine = StartCoroutine(ConsecutiveKillChecker());
        }

        // Points scale with the streak, so a local player's third kill inside the window gives
        // 300, and rage then rises by 3.
        playerScore += 100 * consecutiveKills;
        kills++;

        if (isLocalPlayer)
        {
            GameManager.Instance.inGameUIManager.DisplayIncome(consecutiveKills);
        }

        if (!isPlayerOnPowerAttack)
        {
            if (isLocalPlayer)
            {
                if (consecutiveKills > 1)
                {
                    rage += (consecutiveKills);
                }
                else
                {
                    rage++;
                }

                GameManager.Instance.inGameUIManager.UpdateFillBar(rage / rageTreshold);
            }
            else
            {
                if (consecutiveKills > 1)
                {
                    rage += (consecutiveKills);
                }
                else
                {
                    rage++;
                }

                if (rage / rageTreshold >= 1)
                {
                    isRageReady = true;
                }
            }
        }
    }

    public IEnumerator ConsecutiveKillChecker()
    {
        yield return new WaitForSeconds(consecutiveKillTreshold);
        consecutiveKills = 0;
    }
}
