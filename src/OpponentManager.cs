/*
 * Keeps the roster of the human and the spawned bots in players, sorted by score from high to low,
 * and the still-living subset in activePlayers. GameManager runs SpawnOpponents once. Each death
 * goes through OpponentDeath, which rewards the killer, drops the victim from activePlayers and
 * re-sorts; re-sorting also refreshes the leaderboard and the star over the leader. Bots ask it
 * for targets, and RoundEnd messages every player when the clock runs out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OpponentManager : MonoBehaviour
{
    public GameObject opponent;
    public GameObject spawnEffect;
    public GameObject firstPlayerStar;
    public List<PlayerStats> players = new List<PlayerStats>();
    public List<PlayerStats> activePlayers = new List<PlayerStats>();

    private GameObject createdOpponent;
    public List<string> duplicatedRandomNames;
    int maxOpponent = 20, totalOppCount;
    string selectedRandomName;

    // Start is called before the first frame update
    void Start()
    {
        players.Add(GameManager.Instance.playerController.playerStats);
    }

    // Update is called once per frame
    void Update()
    {
        RankStar();
    }

    public IEnumerator SpawnOpponents()
    {
        // Waiting to the end of the frame lets Start add the human to players before the bots
        // join.
        yield return new WaitForEndOfFrame();
        for (int index = 0; index < maxOpponent; index++)
        {
            SpawnOpponent();
        }
        // activePlayers is a copy, so removing the dead from it leaves players, and so the
        // leaderboard, whole.
        activePlayers = new List<PlayerStats>(players);
        SortOpponents();
    }

    public void RoundEnd()
    {
        foreach (PlayerStats player in players)
        {
            player.gameObject.SendMessage("GameEnd");
        }
    }

    public void OpponentDeath(PlayerStats killedOpponent, PlayerStats winnerPlayer)
    {
        winnerPlayer.KillingPrice();
        activePlayers.Remove(killedOpponent);
        SortOpponents();
    }

    public void SpawnOpponent()
    {
        createdOpponent = Instantiate(opponent, GameManager.Instance.GetRandomPos(), Quaternion.identity);
        // Each chosen name is removed from the pool, so no two bots share one; the pool needs at
        // least maxOpponent names.
        selectedRandomName = duplicatedRandomNames[Random.Range(0, duplicatedRandomNames.Count)];
        createdOpponent.GetComponent<PlayerStats>().playerName = selectedRandomName;
        createdOpponent.GetComponent<OpponentController>().AdjustBotDifficulty();
        duplicatedRandomNames.Remove(selectedRandomName);

        Instantiate(spawnEffect, createdOpponent.transform.position + new Vector3(0, 2, 0), Quaternion.identity);

        players.Add(createdOpponent.GetComponent<PlayerStats>());
    }

    public GameObject GetOppToAttack(GameObject opp)
    {
        GameObject oppToAttack;
        // Nine times in ten another player still in play is picked, or null if there is none; otherwise the human player.
        int choice = Random.Range(0, 10);
        if (choice < 9)
        {
            List<PlayerStats> others = activePlayers.FindAll(p => p.gameObject != opp);
            oppToAttack = others.Count > 0 ? others[Random.Range(0, others.Count)].gameObject : null;
        }
        else
        {
            oppToAttack = GameManager.Instance.playerController.gameObject;
        }

        return oppToAttack;
    }

    public GameObject GetClosestOpponent(PlayerStats player)
    {
        // Finds the closest other active player and returns it only within 7 units: a bot 5 away
        // beats one 6 away, and a nearest one 8 away gives null.
        float distance = 1000;
        GameObject closest = null;
        foreach (PlayerStats opp in activePlayers)
        {
            if (opp != player)
            {
                if (Vector3.Distance(player.transform.position, opp.transform.position) < distance)
                {
                    closest = opp.gameObject;
                    distance = Vector3.Distance(player.transform.position, opp.transform.position);
                }
            }
        }

        if (distance < 7)
        {
            return closest;
        }

        return null;
    }

    public void SortOpponents()
    {
        // An ascending sort followed by Reverse puts the highest score first; the order among
        // equal scores is not fixed.
        players.Sort((p1, p2) => (p1.playerScore.CompareTo(p2.playerScore)));
        players.Reverse();
        RankStar();
        GameManager.Instance.inGameUIManager.UpdateLeaderBoard(players.IndexOf(GameManager.Instance.playerController.playerStats));
    }

    void RankStar()
    {
        // players[0] is the leader. The star hangs 6 units above it and hides while that player is
        // not active; Update calls this each frame so the star follows.
        firstPlayerStar.SetActive(players[0].isPlayerActive);
        firstPlayerStar.transform.position = players[0].transform.position + new Vector3(0, 6, 0);
    }
}
