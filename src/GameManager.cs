/*
 * Singleton that sets up and runs a round: it reads the selected character, sizes a square spawn
 * area, places the player, and starts opponent and coin spawning. It then either plays the UI
 * countdown or, in debug fast mode, starts the round at once. Other scripts reach it through
 * Instance for the player, opponent manager, UI and isRoundActive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public GameObject coin;

    public List<Vector3> spawningPoints = new List<Vector3>();
    public OpponentManager oppManager;
    public RandomNames randomNames;
    public Transform coinsParent, spawningPointParent;
    public float roundCountdown = 6000;
    public PlayerController playerController;
    public InGameUIManager inGameUIManager;
    public Vector2 maxSpawnableArea, minSpawnableArea;
    public int currentCharacter;
    public bool isRoundActive, isDebugfastGame;

    void Awake()
    {
        // The first instance wins; a later copy destroys its whole game object.
        if (Instance == null)
        {
            Instance = this;
            currentCharacter = PlayerPrefs.GetInt("SelectedCharacter");
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    void Init()
    {
        // Round length in seconds: a multiplier of 1.5 gives 90.
        roundCountdown = (int)(60 * GameConstants.Instance.ROUNDTIMEMULTIPLIER);
        // Must run before SpawnPlayer and opponent spawning, since GetRandomPos reads the area it
        // sets.
        DeclareSpawnableAreas();
        SpawnPlayer();
        randomNames.DeclareNames();
        StartCoroutine(oppManager.SpawnOpponents());
        StartCoroutine(SpawnCoins());
        if (!isDebugfastGame)
        {
            StartCoroutine(inGameUIManager.StartGameCoolDown());
        }
        else
        {
            StartGame();
        }
    }

    public void StartGame()
    {
        isRoundActive = true;
        StartCoroutine(inGameUIManager.RoundTimer());
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void SpawnPlayer()
    {
        playerController.transform.position = GetRandomPos();
        Instantiate(oppManager.spawnEffect, playerController.transform.position, Quaternion.identity);
    }

    public Vector3 GetRandomPos()
    {
        return new Vector3(Random.Range(minSpawnableArea.x, maxSpawnableArea.x), 0, Random.Range(minSpawnableArea.y, maxSpawnableArea.y));
    }

    void DeclareSpawnableAreas()
    {
        foreach (Transform child in spawningPointParent)
        {
            spawningPoints.Add(child.position);
        }

        RaycastHit hit;
        // A ray cast forward from 1.5 units above this object sets the half-size from the z of the
        // hit: a hit at z 25 puts x and z both in -25 to 25.
        Physics.Raycast(transform.position + Vector3.up * 1.5f, transform.forward, out hit);

        maxSpawnableArea = new Vector2(hit.point.z, hit.point.z);
        minSpawnableArea = maxSpawnableArea * -1;
    }

    IEnumerator SpawnCoins()
    {
        while (true)
        {
            // Keeps at most 30 coins, adding one per second, one unit above the ground.
            if(coinsParent.childCount < 30)
            {
                Instantiate(coin, GetRandomPos() + Vector3.up, Quaternion.identity, coinsParent);
            }
            yield return new WaitForSeconds(1);
        }
    }
}
