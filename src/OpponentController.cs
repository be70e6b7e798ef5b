using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class OpponentController : MonoBehaviour
{
    // Player effects and stat scripts
    public PlayerSoundManager playerSoundManager;
    public GameObject deathEffect;
    public GameObject rebornEffect;
    public GameObject powerAttackEffect;
    public BoxCollider swordCollider;
    public PlayerStats playerStats;
    
    [HideInInspector]
    public float powerAttackDuration = 5;

    private bool isOppFoundtoAttack, isAssignmentsDone;
    public bool isDead;
    [HideInInspector]
    public int currentPlayer;

    private int oppCount;
    public GameObject selectedOpponentToAttack;


    public TextMesh nameText;
    private float responseTime=0.2f, responseDist=2.5f, opponentRadar=0.2f;

    // Movement control variables
    private Vector3 movePos;
    private bool isCheckingForOpponent;

    private Tween moveTween;
    private Rigidbody playerRigidbody;

    // Teleport control variables
    private float teleportCooldown = 4;
    private bool canTeleport = true, isTeleporting;
    private RaycastHit hit;
    private float hitDistance;
    private float teleportTimer;

    // Coroutine variables
    private Coroutine areaCheckCoroutine;
    private Coroutine deathCoroutine;

    // Player mesh components
    private GameObject playerMesh;
    public Transform charactersParent;
    public RuntimeAnimatorController controller;
    public Avatar avatar;
    public Animator oppAnimator;

    // Start is called before the first frame update
    void Start()
    {
        powerAttackDuration = 7;

        playerRigidbody = GetComponent<Rigidbody>();
        playerSoundManager = GetComponent<PlayerSoundManager>();
        nameText.gameObject.SetActive(true);
        oppCount = charactersParent.childCount;
        currentPlayer = Random.Range(0, oppCount);
        StartCoroutine(ActivateCharacter(currentPlayer));
        StartCoroutine(CheckRage());

        teleportTimer = teleportCooldown;

        nameText.text = playerStats.playerName;
    }

    // Update is called once per frame
    void Update()
    {
        // If assignments are done, round is active and local player is not dead
        if (isAssignmentsDone && GameManager.Instance.isRoundActive && !isDead)
        {
            if (!oppAnimator.GetBool("isAttacking"))
            {
                // Disable player sword collider if it's not attacking
                swordCollider.enabled = false;
            }

            // Update teleportation timer if it's on cooldown
            if (!canTeleport && teleportTimer < teleportCooldown)
            {
                teleportTimer += Time.deltaTime;
                if (teleportTimer >= teleportCooldown)
                {
                    canTeleport = true;
                }
            }

            // Check if a selected opponent is available
            if (isOppFoundtoAttack && !isDead)
            {
                // Check if current selected opponent is dead
                if (!IsSelectedOpponentDeath(selectedOpponentToAttack))
                {
                    // Go towards the selected opponent
                    // If the opponent is close, attack
                    if (Vector3.Distance(transform.position, selectedOpponentToAttack.transform.position) < responseDist)
                    {
                        movePos = new Vector3(selectedOpponentToAttack.transform.position.x - transform.position.x, 0, selectedOpponentToAttack.transform.position.z - transform.position.z).normalized;
                        transform.LookAt(transform.position + new Vector3(movePos.x, 0, movePos.z));
                        oppAnimator.SetBool("isRunning", false);
                        if (!isTeleporting)
                        {
                            Attack();
                        }
                    }
                    // If the opponent is too far, move towards and high chance to teleport closer
                    else if(Vector3.Distance(transform.position, selectedOpponentToAttack.transform.position) > 5 && Vector3.Distance(transform.position, selectedOpponentToAttack.transform.position) <= 10)
                    {
                        MoveToOpponent();

                        if (Random.Range(0f, 5f) < 4.8f && canTeleport)
                        {
                            Teleport();
                        }
                    }
                    // If the opponent is too far, move towards or small chance to abandon
                    else if (Vector3.Distance(transform.position, selectedOpponentToAttack.transform.position) > 10)
                    {
                        if(Random.Range(0f, 5f) < 4.5f)
                        {
                            MoveToOpponent();
                        }
                        else
                        {
                            isOppFoundtoAttack = false;
                            selectedOpponentToAttack = null;
                        }
                    }
                    // Move towards the selected opponent
                    else
                    {
                        MoveToOpponent();
                    }
                }
                // Continue searching for a closer opponent if the selected opponent is dead
                else if(!isCheckingForOpponent)
                {
                    swordCollider.enabled = false;
                    CheckArea(true);
                }
            }
            // Continue searching for a closer opponent if none is available
            else if (!isCheckingForOpponent)
            {
                swordCollider.enabled = false;
                CheckArea(true);
            }
        }
    }

    public void AdjustBotDifficulty()
    {
        responseDist = Random.Range(2.85f, 3.2f);
        responseTime = Random.Range(0.01f, 0.10f);
        opponentRadar = Random.Range(0.2f, 0.35f);
    }
    // Check for triggers with other game objects
    private void OnTriggerEnter(Collider other)
    {
        // If collider is a bonus
        if (other.tag.Equals("Bonus"))
        {
            // Increase point and destroy the bonus
            playerStats.playerScore += 5;
            Destroy(other.transform.parent.gameObject);
        }
        // If collider is a tornado
        else if (other.tag.Equals("Tornado"))
        {
            // Deactivate player and start deactivation process
            if (!isDead)
            {
                Instantiate(deathEffect, transform.position + Vector3.up, Quaternion.identity);
                isDead = true;
                playerStats.isPlayerActive = false;
                deathCoroutine = StartCoroutine(DeathProcess());
                GameManager.Instance.oppManager.OpponentDeath(playerStats, other.GetComponentInParent<PlayerStats>());
            }
        }
        // If collider is a sword
        else if(other.tag.Equals("Sword") && !isDead && !playerStats.isPlayerOnPowerAttack)
        {
            // Deactivate player and start deactivation process
            Instantiate(deathEffect, transform.position + Vector3.up, Quaternion.identity);
            isDead = true;
            playerStats.isPlayerActive = false;
            deathCoroutine = StartCoroutine(DeathProcess());
            GameManager.Instance.oppManager.OpponentDeath(playerStats, other.GetComponentInParent<PlayerStats>());
        }
    }

    public void GameEnd()
    {
        // Make opponent stop searching for a player
        CheckArea(false);

        // Set values to default
        ResetValues();
        moveTween.Kill();
        oppAnimator.SetBool("isRunning", false);

        // Stop death coroutine if it's not null
        if (deathCoroutine != null)
        {
            StopCoroutine(deathCoroutine);
        }
    }

    // Deactivate player, start searching for player and reactivate player
    private IEnumerator DeathProcess()
    {
        // Deactivate sword collider, player mesh and it's collider
        ActivatePlayerCollider(false);
        playerStats.isPlayerOnPowerAttack = false;
        powerAttackEffect.SetActive(false);
        nameText.gameObject.SetActive(false);

        // Reset consecutive kill
        playerStats.consecutiveKills = 0;

        // Stop searching for a player
        CheckArea(false);

        // Set values to default
        ResetValues();

        // Destroy move tween
        moveTween.Kill();

        // Move towards to a target point
        MoveToTarget();

        // Wait 3 seconds
        yield return new WaitForSeconds(3f);
        nameText.gameObject.SetActive(true);

        // Set player stats to default
        teleportTimer = 0;
        Instantiate(rebornEffect, transform.position + new Vector3(0, 2, 0), Quaternion.identity);

        // Activate sword collider, player mesh and it's collider
        moveTween.Kill();
        ActivatePlayerCollider(true);
        isDead = false;
        playerStats.isPlayerActive = true;

        // Start searching for a player
        CheckArea(true);

        GameManager.Instance.oppManager.activePlayers.Add(playerStats);
    }

    // Set values to default
    private void ResetValues()
    {
        selectedOpponentToAttack = null;
        isOppFoundtoAttack = false;
        isCheckingForOpponent = false;
    }


    // Activate or deactivate these players components
    private void ActivatePlayerCollider(bool isActive)
    {
        swordCollider.gameObject.SetActive(isActive);
        playerMesh.SetActive(isActive);
        gameObject.GetComponent<BoxCollider>().enabled = isActive;
    }

    public void PowerAttack()
    {
        StartCoroutine(PowerAttackProcess());
    }

    public IEnumerator PowerAttackProcess()
    {
        playerStats.isRageReady = false;
        playerStats.rage = 0;
        playerStats.isPlayerOnPowerAttack = true;
        GameManager.Instance.oppManager.activePlayers.Remove(playerStats);
        powerAttackEffect.SetActive(true);

        yield return new WaitForSeconds(powerAttackDuration);

        // A death during the power attack ended it already, and the rebirth puts the player back
        if (playerStats.isPlayerOnPowerAttack)
        {
            GameManager.Instance.oppManager.activePlayers.Add(playerStats);
        }
        playerStats.isPlayerOnPowerAttack = false;
        powerAttackEffect.SetActive(false);
    }

    public void Attack()
    {
        StartCoroutine(AttackProgress());
    }

    private IEnumerator AttackProgress()
    {
        yield return new WaitForEndOfFrame();

        if (!oppAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
        {
            yield return new WaitForSeconds(Random.Range(0.01f, 0.075f));

            if (!isDead)
            {
                swordCollider.enabled = true;
                oppAnimator.SetBool("isAttacking", true);
                oppAnimator.Play("Attack");
            }
        }
    }


    // Is the selected opponent death
    private bool IsSelectedOpponentDeath(GameObject selectedOpponent)
    {
        if (selectedOpponent == null)
        {
            isOppFoundtoAttack = false;
            return true;
        }

        // Check if it's the player
        if (selectedOpponent.GetComponent<PlayerController>())
        {
            isOppFoundtoAttack = !selectedOpponent.GetComponent<PlayerController>().isDead;
            return selectedOpponent.GetComponent<PlayerController>().isDead;
        }
        // Check if it's an opponent
        else
        {
            isOppFoundtoAttack = !selectedOpponent.GetComponent<OpponentController>().isDead;
            return selectedOpponent.GetComponent<OpponentController>().isDead;
        }
    }

    private void MoveToTarget()
    {
        movePos = GameManager.Instance.GetRandomPos();

        transform.LookAt(new Vector3(movePos.x, 0, movePos.z));

        moveTween = transform.DOMove(movePos, 8).SetSpeedBased().SetEase(Ease.Linear).OnComplete(MoveToTarget);
        oppAnimator.SetBool("isRunning", true);
    }

    // Player moves towards to the selected opponent
    private void MoveToOpponent()
    {
        movePos = new Vector3(selectedOpponentToAttack.transform.position.x - transform.position.x, 0, selectedOpponentToAttack.transform.position.z - transform.position.z).normalized;
        
        // Check if it's attacking or not
        if (!oppAnimator.GetBool("isAttacking"))
        {
            swordCollider.enabled = false;
            oppAnimator.SetBool("isRunning", true);
            // An eighth of a unit a frame at the game's 60 frames a second, whatever the frame rate
            transform.position += new Vector3(movePos.x / 8, 0, movePos.z / 8) * 60 * Time.deltaTime;

            transform.LookAt(transform.position + new Vector3(movePos.x, 0, movePos.z));
        }
        // If attacking, then don't move towards the opponent but look at it instead
        else
        {
            transform.LookAt(transform.position + new Vector3(movePos.x, 0, movePos.z));
        }
    }

    // Check player area radius
    private void CheckArea(bool isChecking)
    {

        // If there is a coroutine, stop it and reassign it to null
        if (areaCheckCoroutine != null)
        {
            StopCoroutine(areaCheckCoroutine);
            areaCheckCoroutine = null;
        }
        // If it should activate the coroutine
        if (isChecking)
        {
            areaCheckCoroutine = StartCoroutine(CheckAreaForOpponent());
        }
    }

    // Player scans an peroid
    private IEnumerator CheckAreaForOpponent()
    {
        yield return new WaitForEndOfFrame();

        if (oppAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
        {
            yield return new WaitForEndOfFrame();
        }

        MoveToTarget();

        isCheckingForOpponent = true;

        while (isCheckingForOpponent)
        {
            // Get closest opponent
            selectedOpponentToAttack = GameManager.Instance.oppManager.GetClosestOpponent(playerStats);

            // If closest opponent is available, activate found opponent and stop the  loop. Else wait
            if (selectedOpponentToAttack)
            {
                isOppFoundtoAttack = true;
                moveTween.Kill();
                isCheckingForOpponent = false;
            }
            else
            {
                yield return new WaitForSeconds(opponentRadar);
            }
        }
    }

    private IEnumerator CheckRage()
    {
        while (true)
        {
            yield return new WaitForSeconds(2);
            if (GameManager.Instance.isRoundActive && !isDead && playerStats.isRageReady)
            {
                PowerAttack();
            }
        }
    }

    // Player teleports towards to the selected opponent
    public void Teleport()
    {
        teleportTimer = 0;
        canTeleport = false;
        StartCoroutine(TeleportProgress());
    }

    private IEnumerator TeleportProgress()
    {
        hitDistance = 0;
        // Check if raycast is hitting anything
        if (Physics.Raycast(transform.position + Vector3.up * 1.5f, transform.forward, out hit, 10))
        {
            // If raycast hits the edge of the map, fin the distance
            if (hit.transform.tag.Equals("Bounds"))
            {
                hitDistance = Vector3.Distance(transform.position, hit.point);
                if(hitDistance > 2.5f)
                {
                    // Move towards to the edge of the map
                    isTeleporting = true;
                    transform.DOMove(new Vector3(hit.point.x, 0, hit.point.z), 0.25f);
                }
            }
            // If raycast doesn't hit the edge, teleport anyways
            else
            {
                isTeleporting = true;
                transform.DOMove(transform.position + transform.forward * 10, 0.25f);
            }
        }
        // If raycast doesn't hit anything, teleport anyways
        else
        {
            isTeleporting = true;
            transform.DOMove(transform.position + transform.forward * 10, 0.25f);
        }

        yield return new WaitForSeconds(0.25f);
        isTeleporting = false;
    }

    private IEnumerator ActivateCharacter(int characterIndex)
    {
        playerMesh = charactersParent.GetChild(characterIndex).gameObject;
        playerMesh.gameObject.SetActive(true);
        playerMesh.transform.SetParent(transform);
        Destroy(charactersParent.gameObject);

        oppAnimator = gameObject.AddComponent<Animator>();

        yield return new WaitForSeconds(0.1f);

        oppAnimator.runtimeAnimatorController = controller;
        oppAnimator.avatar = avatar;

        playerStats = GetComponent<PlayerStats>();

        isAssignmentsDone = true;
        playerSoundManager.CheckGender();
    }
}
