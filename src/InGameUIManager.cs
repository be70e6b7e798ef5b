/*
 * Drives the in-round HUD: the 3-2-1 start countdown, the round clock, the teleport cooldown icon,
 * the rage bar for the power attack, kill income pop-ups, the five-row leaderboard and the pause,
 * mute and end panels. GameManager starts StartGameCoolDown, which calls GameManager.StartGame,
 * which starts RoundTimer here. When the clock runs out, RoundTimer ends the round on GameManager
 * and OpponentManager and hands the player's rank, kills and score to RewardSysem. Button handlers
 * check GameManager.Instance and ignore input while the player is dead or no round is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class InGameUIManager : MonoBehaviour
{
    public PlayerController playerController;
    public Button teleportButton;
    public Button powerAttackButton;
    public Image teleportImage, rageFillBar;
    public GameObject incomeTextGO;
    public Text startingCountdownText, roundCountDownText;
    public GameObject endGamePanel;
    public GameObject pausePanel;
    public RewardSysem rewardSystem;
    public GameObject[] endGameButtons;
    public Image muteConditionImage;
    public Sprite soundOfImage, soundOnImage;
    public List<InGameLBItem> singleLbItem;
    private Text incomeText;
    private Coroutine displayIncomeCoroutime;
    public bool isTeleportUSed;
    public float roundTimer;
    private bool isPausePanel, isPowerAttackReady;
    /// <summary>
    /// Both start at 1, so the first Update finds the one-second cooldown already used up and the
    /// teleport button turns usable within the first frames.
    /// </summary>
    float teleportTimer = 1, teleportCoolDown = 1;

    // Start is called before the first frame update
    void Start()
    {
        // Hides every panel, countdown text and end-game button until the round flow shows them,
        // and empties the rage bar so the power attack starts locked.
        ActivateEndGameButtons(false);
        CheckMuteCondition();
        pausePanel.SetActive(false);
        powerAttackButton.interactable = false;
        rageFillBar.fillAmount = 0;
        endGamePanel.SetActive(false);
        startingCountdownText.gameObject.SetActive(false);
        roundCountDownText.gameObject.SetActive(false);
        // Cached here because DisplayIncome writes to it on each kill.
        incomeText = incomeTextGO.GetComponent<Text>();
        teleportCoolDown = teleportTimer;
    }

    // Update is called once per frame
    void Update()
    {
        // teleportTimer holds the seconds since the last teleport. Until it passes
        // teleportCoolDown the icon fills with that value, so half a second in shows half a bar.
        if(teleportTimer <= teleportCoolDown)
        {
            teleportTimer += Time.deltaTime;
            // Image fill is clamped to 0..1, so the raw seconds reach a full icon after one
            // second, matching the one-second cooldown.
            teleportImage.fillAmount = teleportTimer;
        }
        else
        {
            // Re-enabled only once the elapsed time has gone past teleportCoolDown.
            teleportButton.interactable = true;
        }
    }

    public void ActivateEndGameButtons(bool isActive)
    {
        foreach (GameObject buttons in endGameButtons)
        {
            buttons.SetActive(isActive);
        }
    }

    public void PauseButtonPressed()
    {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        if (isPausePanel)
        {
            pausePanel.SetActive(false);
        }
        else
        {
            pausePanel.SetActive(true);
        }
        isPausePanel = !isPausePanel;
    }

    public void QuitButtonPressed()
    {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        SceneManager.LoadScene("MainMenu");
    }

    public void MuteButtonPressed()
    {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        SoundManager.Instance.ChangeMuteCondition();
        CheckMuteCondition();
    }

    public void RestartButtonPressed()
    {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void AttackButtonPressed()
    {
        if (!GameManager.Instance.playerController.isDead && GameManager.Instance.isRoundActive)
        {
            playerController.Attack();
        }
    }

    public void PowerAttackButtonPressed()
    {
        if (!GameManager.Instance.playerController.isDead && GameManager.Instance.isRoundActive)
        {
            isPowerAttackReady = false;
            powerAttackButton.interactable = false;
            playerController.PowerAttack();
            // DOTween drains the bar to empty over the power attack's duration, so the bar also
            // shows how long the attack lasts.
            rageFillBar.DOFillAmount(0, GameManager.Instance.playerController.powerAttackDuration);
        }
    }

    public void TeleportButtonPressed()
    {
        if (!GameManager.Instance.playerController.isDead && GameManager.Instance.isRoundActive)
        {
            teleportButton.interactable = false;
            // Restarts the timer from zero; Update re-enables the button when it is done.
            teleportTimer = 0;
            playerController.Teleport();
        }
    }

    /// <summary>
    /// Takes rage as a 0..1 fraction. At 1 or more, the bar's own Button becomes clickable and the
    /// bar snaps full; below that, it is locked and tweens to the new value over a tenth of a
    /// second.
    /// </summary>
    public void UpdateFillBar(float fillAmount)
    {
        if(fillAmount >= 1)
        {
            rageFillBar.GetComponent<Button>().interactable = true;
            rageFillBar.DOFillAmount(1, .1f);
            isPowerAttackReady = true;
        }
        else
        {
            rageFillBar.GetComponent<Button>().interactable = false;
            rageFillBar.DOFillAmount(fillAmount, .1f);
            isPowerAttackReady = false;
        }
    }

    /// <summary>
    /// Fills the five rows from OpponentManager.players, which is sorted by score from high to low,
    /// so playerIndex is the human's zero-based rank. It needs at least five players and five rows.
    /// </summary>
    public void UpdateLeaderBoard(int playerIndex)
    {
        int size = 5;

        // Ranks 1 to 3: the top five are shown in order, and the player's own row gets the
        // highlight sprite.
        if (playerIndex < 3)
        {
            for (int item = 0; item < size; item++)
            {
                singleLbItem[item].gameObject.SetActive(true);
                if (item == playerIndex)
                {
                    singleLbItem[item].UpdateTexts((item + 1).ToString(), GameManager.Instance.oppManager.players[item].playerName, GameManager.Instance.oppManager.players[item].playerScore.ToString(), true);
                }
                else
                {
                    singleLbItem[item].UpdateTexts((item + 1).ToString(), GameManager.Instance.oppManager.players[item].playerName, GameManager.Instance.oppManager.players[item].playerScore.ToString(), false);
                }
            }
        }
        else
        {
            // Last place: the top four, then the player in row five with the true rank. Index 20
            // of 21 shows ranks 1 to 4 and 21.
            if (playerIndex + 1 == GameManager.Instance.oppManager.players.Count)
            {
                for (int item = 0; item < 4; item++)
                {
                    singleLbItem[item].gameObject.SetActive(true);
                    singleLbItem[item].UpdateTexts((item + 1).ToString(), GameManager.Instance.oppManager.players[item].playerName, GameManager.Instance.oppManager.players[item].playerScore.ToString(), false);
                }
                singleLbItem[4].gameObject.SetActive(true);
                singleLbItem[4].UpdateTexts((playerIndex + 1).ToString(), GameManager.Instance.oppManager.players[playerIndex].playerName, GameManager.Instance.oppManager.players[playerIndex].playerScore.ToString(), true);
            }
            else
            {
                // Any other place: the top three, the player, and the one just behind. Index 7
                // shows ranks 1, 2, 3, 8 and 9.
                for (int item = 0; item < 3; item++)
                {
                    singleLbItem[item].gameObject.SetActive(true);
                    singleLbItem[item].UpdateTexts((item + 1).ToString(), GameManager.Instance.oppManager.players[item].playerName, GameManager.Instance.oppManager.players[item].playerScore.ToString(), false);
                }
                singleLbItem[3].gameObject.SetActive(true);
                singleLbItem[3].UpdateTexts((playerIndex + 1).ToString(), GameManager.Instance.oppManager.players[playerIndex].playerName, GameManager.Instance.oppManager.players[playerIndex].playerScore.ToString(), true);
                singleLbItem[4].gameObject.SetActive(true);
                singleLbItem[4].UpdateTexts((playerIndex + 2).ToString(), GameManager.Instance.oppManager.players[playerIndex + 1].playerName, GameManager.Instance.oppManager.players[playerIndex + 1].playerScore.ToString(), false);
            }
        }
    }

    /// <summary>
    /// Income is consecutive times 100, so a triple kill reads +300. Only counts 1 to 5 set new
    /// text; any other count keeps the previous text but still replays the pop-up.
    /// </summary>
    public void DisplayIncome(int consecutive)
    {
        if(consecutive == 1)
        {
            incomeText.text = "+" + (consecutive * 100).ToString();
        }
        else if(consecutive == 2)
        {
            incomeText.text = "Double Kill\n+" + (consecutive * 100).ToString();
        }
        else if (consecutive == 3)
        {
            incomeText.text = "Tripple Kill\n+" + (consecutive * 100).ToString();
        }
        else if (consecutive == 4)
        {
            incomeText.text = "Mega Kill\n+" + (consecutive * 100).ToString();
        }
        else if (consecutive == 5)
        {
            incomeText.text = "Monster Kill\n+" + (consecutive * 100).ToString();
        }

        // Stopping the running pop-up first lets a new kill restart the scale-in from zero,
        // instead of being hidden by the old one's shrink and SetActive(false).
        if (displayIncomeCoroutime != null)
        {
            StopCoroutine(displayIncomeCoroutime);
            displayIncomeCoroutime = null;
        }

        displayIncomeCoroutime = StartCoroutine(DisplayIncomeProcess());
    }

    /// <summary>
    /// Grows the text in over 0.25 s, holds about a second, shrinks it over 0.25 s, then hides it.
    /// </summary>
    public IEnumerator DisplayIncomeProcess()
    {
        incomeTextGO.transform.localScale = Vector3.zero;
        incomeTextGO.SetActive(true);
        incomeTextGO.transform.DOScale(1, 0.25f);
        yield return new WaitForSeconds(1);
        incomeTextGO.transform.DOScale(0, 0.25f);
        yield return new WaitForSeconds(0.25f);
        incomeTextGO.SetActive(false);
    }

    /// <summary>
    /// Shows 3, 2 and 1 a second apart, then 0 while shrinking, and starts the round about three
    /// seconds after it began.
    /// </summary>
    public IEnumerator StartGameCoolDown()
    {
        startingCountdownText.transform.localScale = Vector3.zero;
        startingCountdownText.gameObject.SetActive(true);
        startingCountdownText.transform.DOScale(2.5f, 0.25f);
        startingCountdownText.text = "3";
        yield return new WaitForSeconds(1);
        startingCountdownText.text = "2";
        yield return new WaitForSeconds(1);
        startingCountdownText.text = "1";
        yield return new WaitForSeconds(1);
        startingCountdownText.text = "0";
        startingCountdownText.transform.DOScale(0f, 0.25f);

        // StartGame sets isRoundActive and starts RoundTimer, so the attack and teleport buttons
        // do nothing until here.
        GameManager.Instance.StartGame();
    }

    /// <summary>
    /// Counts roundTimer up by one each second and shows what is left of
    /// GameManager.roundCountdown. With a limit of 120 it shows 2:00, 1:59 and on to 0:01, then
    /// ends after the 120th wait.
    /// </summary>
    public IEnumerator RoundTimer()
    {
        roundCountDownText.gameObject.SetActive(true);
        // roundTimer is never reset here; it starts at zero because each scene load makes a fresh
        // component.
        while (roundTimer < GameManager.Instance.roundCountdown)
        {
            roundCountDownText.text = TimeIndentation((int)(GameManager.Instance.roundCountdown - roundTimer));
            yield return new WaitForSeconds(1);
            roundTimer += 1;
        }

        SoundManager.Instance.PlaySound(Sound.RoundComplete);
        // Clearing isRoundActive before RoundEnd makes the button handlers ignore input from here
        // on.
        GameManager.Instance.isRoundActive = false;
        GameManager.Instance.oppManager.RoundEnd();
        roundCountDownText.gameObject.SetActive(false);
        endGamePanel.SetActive(true);

        // Rank is the one-based position in the score-sorted players list.
        rewardSystem.SetPlayerResults(GameManager.Instance.oppManager.players.IndexOf(playerController.playerStats) + 1, playerController.playerStats.kills, playerController.playerStats.playerScore);
    }

    /// <summary>
    /// Formats seconds as m:ss; 125 gives "2:05" and 7 gives "0:07".
    /// </summary>
    string TimeIndentation(int time)
    {
        if(time >= 60)
        {
            int remainder = time % 60;
            int minutes = time / 60;

            if(remainder < 10)
            {
                return minutes.ToString() + ":0" + remainder.ToString();
            }

            return minutes.ToString() + ":" + remainder.ToString();
        }
        
        if(time < 10)
        {
            return "0:0" + time.ToString();
        }

        return "0:" + time.ToString();
    }

    void CheckMuteCondition()
    {
        // A return of 1 picks soundOfImage; any other value picks soundOnImage.
        if(SoundManager.Instance.CheckMuteCondition() == 1)
        {
            muteConditionImage.sprite = soundOfImage;
        }
        else
        {
            muteConditionImage.sprite = soundOnImage;
        }
    }
}
