/*
 * Fills the end-of-round results panel and pays out. It records kills, adds kanji earned from
 * kills and rank to the stored total, and adds the score and posts it to the leaderboard. End-game
 * buttons appear two seconds after the panel is enabled, and a rewarded ad can pay the same bonus
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardSysem : MonoBehaviour
{
    public GameObject doubleRewardButton;
    public Text currentKills, currentOrder, gainedKanji, currentKanji, currentScore;
    int killBonus, orderBonus;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        StartCoroutine(ActivateEndGameButtons());
    }

    private void OnDisable()
    {
        GameManager.Instance.inGameUIManager.ActivateEndGameButtons(false);
    }

    public void DoubleYourRewardButtonPressed()
    {
        UnityAds.Instance.ShowAd();
    }

    public void AdWatchedForReward()
    {
        GameConstants.Instance.KANJI += (killBonus + orderBonus);
        currentKanji.text = GameConstants.Instance.KANJI.ToString();
        doubleRewardButton.SetActive(false);
    }

    public void SetPlayerResults(int playerOrder, int playerKill, int playerScore)
    {
        // The counter runs 0, 1, 2; on the third round the interstitial shows and the counter
        // resets, so one round in three shows one.
        if(GameConstants.Instance.ROUNDWITHOUTADS < 2)
        {
            GameConstants.Instance.ROUNDWITHOUTADS++;
        }
        else
        {
            CustomAdsManager.Instance.ShowInterstitial();
            GameConstants.Instance.ROUNDWITHOUTADS = 0;
        }
        GameConstants.Instance.TOTALKILLONROUND = playerKill;
        GameConstants.Instance.TOTALKILL += playerKill;
        currentKills.text = playerKill.ToString();
        currentOrder.text = playerOrder.ToString();
        killBonus = playerKill * 10;
        // The payout is 10 per kill, plus 1000 less 100 for each place below first (floored at 0)
        // times the round multiplier. With 4 kills in 3rd place at multiplier 1, that gives 40 +
        // 800 = 840.
        orderBonus = (int)(Mathf.Max(1000 - ((playerOrder - 1) * 100), 0) * GameConstants.Instance.ROUNDTIMEMULTIPLIER);
        gainedKanji.text = (killBonus + orderBonus).ToString();
        GameConstants.Instance.KANJI += (killBonus + orderBonus);
        currentKanji.text = GameConstants.Instance.KANJI.ToString();

        GameConstants.Instance.SCORE += playerScore;
        LeaderBoardManager.Instance.PostScore(GameConstants.Instance.SCORE);
        currentScore.text = GameConstants.Instance.SCORE.ToString();
    }

    IEnumerator ActivateEndGameButtons()
    {
        yield return new WaitForSeconds(2);
        GameManager.Instance.inGameUIManager.ActivateEndGameButtons(true);
    }
}
