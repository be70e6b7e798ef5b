using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{
    // Player effects and stat scripts
    public PlayerSoundManager playerSoundManager;
    public PlayerStats playerStats;
    public GameObject deathEffect;
    public GameObject rebornEffect;
    public GameObject powerAttackEffect;
    [HideInInspector]
    public float powerAttackDuration = 5;

    // Vertical and horizontal inputs
    public float verticalInput;
    public float horizontalInput;

    // Movement values
    public float forceAmount = 1000;
    public float rotationAmount = 5;

    // Player sword collider
    public BoxCollider swordCollider;

    public bool isDead;

    private bool isTeleporting;

    // Teleportation values
    private RaycastHit hit;
    private float hitDistance;

    private Rigidbody playerRigidbody;

    // Materials and their renderers
    public Material playerMat;
    public Material playerDeathMat;
    public SkinnedMeshRenderer playerRenderer;

    // Coroutines
    private Coroutine deathCoroutine;

    // Player mesh components
    public Transform charactersParent;
    public int currentPlayer;
    public RuntimeAnimatorController controller;
    public Avatar avatar;

    public Animator playerAnimator;
    private GameObject playerMesh;

    private bool isAssignmentsDone;


    // Start is called before the first frame update
    void Start()
    {
        powerAttackDuration = 7;

        playerRigidbody = GetComponent<Rigidbody>();
        playerSoundManager = GetComponent<PlayerSoundManager>();
        StartCoroutine(ActivateCharacter(GameManager.Instance.currentCharacter));
    }

    // Update is called once per frame
    void Update()
    {
        // If assignments are done and round is active
        if (isAssignmentsDone && GameManager.Instance.isRoundActive)
        {
            // Get joystick input
            if (Application.isEditor)
            {
                verticalInput = Input.GetAxis("Vertical");
                horizontalInput = Input.GetAxis("Horizontal");
            }
            else
            {
                horizontalInput = VirtualJoystick.Instance.InputDirection.x;
                verticalInput = VirtualJoystick.Instance.InputDirection.z;
            }

            // Check if it's attacking
            if (!playerAnimator.GetBool("isAttacking"))
            {
                // Disable player sword collider if it's not attacking
                swordCollider.enabled = false;

                // Start movement
                if (verticalInput != 0 || horizontalInput != 0)
                {
                    // Rotate player and move towards it's rotation
                    // If player is teleporting, then don't move
                    if (!isTeleporting)
                    {
                        RotatePlayer();
                        Physics.Raycast(transform.position + Vector3.up, transform.forward, out hit, 2);
                        if (hit.collider)
                        {
                            if (hit.collider.tag.Equals("Bounds"))
                            {
                                playerAnimator.SetBool("isRunning", false);
                            }
                            else
                            {
                                playerAnimator.SetBool("isRunning", true);
                                MovePlayer();
                            }
                        }
                        else
                        {
                            playerAnimator.SetBool("isRunning", true);
                            MovePlayer();
                        }
                    }
                }
                // Play the idle animation if there are no inputs
                else
                {
                    playerAnimator.SetBool("isRunning", false);
                }
            }
        }
    }


    // Check for triggers with other game objects
    private void OnTriggerEnter(Collider other)
    {
        // If collider is a bonus
        if (other.tag.Equals("Bonus"))
        {
            // Play sound and destroy coin
            SoundManager.Instance.PlaySound(Sound.CoinCollect);
            playerStats.playerScore += 5;
            Destroy(other.transform.parent.gameObject);
        }
        // If collider is a tornado
        else if (other.tag.Equals("Tornado"))
        {
            // Deactivate player and start deactivation process
            if (!isDead)
            {
                Instantiate(deathEffect, transform.position, Quaternion.identity);
                isDead = true;
                playerStats.isPlayerActive = false;
                deathCoroutine = StartCoroutine(DeathProcess());
                GameManager.Instance.oppManager.OpponentDeath(playerStats, other.GetComponentInParent<PlayerStats>());
            }
        }
        // If collider is a sword
        else if (other.tag.Equals("Sword") && !isDead && !playerStats.isPlayerOnPowerAttack)
        {
            // Deactivate player and start deactivation process
            Instantiate(deathEffect, transform.position, Quaternion.identity);
            isDead = true;
            playerStats.isPlayerActive = false;
            deathCoroutine = StartCoroutine(DeathProcess());
            GameManager.Instance.oppManager.OpponentDeath(playerStats, other.GetComponentInParent<PlayerStats>());
        }
    }

    public void GameEnd()
    {
        // Stop the animation
        playerAnimator.SetBool("isRunning", false);

        // Stop death coroutine if it's not null
        if (deathCoroutine != null)
        {
            StopCoroutine(deathCoroutine);
        }
    }


    // Deactivate player, wait 3 secs and reactivate player
    private IEnumerator DeathProcess()
    {
        // Play death sound
        playerSoundManager.PlayDeathSound();
        
        playerStats.isPlayerOnPowerAttack = false;
        powerAttackEffect.SetActive(false);
        // Reset consecutive kill and make player material black
        playerStats.consecutiveKills = 0;
        playerRenderer.material = playerDeathMat;
        ActivatePlayerCollider(false);

        // Wait for 3 seconds
        yield return new WaitForSeconds(3);
        Instantiate(rebornEffect, transform.position + new Vector3(0, 2, 0), Quaternion.identity);
        // Activate sword collider, player mesh and it's collider
        playerRenderer.material = playerMat;
        ActivatePlayerCollider(true);
        isDead = false;
        playerStats.isPlayerActive = true;
        GameManager.Instance.oppManager.activePlayers.Add(playerStats);
    }

    // Activate or deactivate these player components
    private void ActivatePlayerCollider(bool isActive)
    {
        swordCollider.gameObject.SetActive(isActive);
        gameObject.GetComponent<BoxCollider>().enabled = isActive;
    }

    public void PowerAttack()
    {
        StartCoroutine(PowerAttackProcess());
    }

    public IEnumerator PowerAttackProcess()
    {
        SoundManager.Instance.PlaySound(Sound.PowerAttack);
        playerStats.rage = 0;
        playerStats.isPlayerOnPowerAttack = true;
        GameManager.Instance.oppManager.activePlayers.Remove(playerStats);
        powerAttackEffect.SetActive(true);

        yield return new WaitForSeconds(powerAttackDuration);

        SoundManager.Instance.StopSound(Sound.PowerAttack);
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

        if (!playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
        {
            playerSoundManager.PlayAttackSound();
            swordCollider.enabled = true;
            playerAnimator.SetBool("isAttacking", true);
            playerAnimator.Play("Attack");
        }
    }

    public void Teleport()
    {
        StartCoroutine(TeleportProgress());
    }

    private IEnumerator TeleportProgress()
    {
        SoundManager.Instance.PlaySound(Sound.Teleport);
        hitDistance = 0;
        // Check if raycast is hitting anything
        if (Physics.Raycast(transform.position + Vector3.up * 1.5f, transform.forward, out hit, 10))
        {
            // If raycast hits the edge of the map, fin the distance
            if (hit.transform.tag.Equals("Bounds"))
            {
                hitDistance = Vector3.Distance(transform.position, hit.point);
                if (hitDistance > 2.5f)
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

    // Inputs are used here

    private void MovePlayer()
    {
        // An eighth of a unit a frame at the game's 60 frames a second, whatever the frame rate
        transform.position += new Vector3(horizontalInput / 8, 0, verticalInput / 8) * 60 * Time.deltaTime;
    }

    private void RotatePlayer()
    {
        transform.LookAt(transform.position + new Vector3(horizontalInput, 0, verticalInput));
    }

    private IEnumerator ActivateCharacter(int characterIndex)
    {
        currentPlayer = characterIndex;
        playerMesh = charactersParent.GetChild(currentPlayer).gameObject;
        playerMesh.gameObject.SetActive(true);
        playerMesh.transform.SetParent(transform);
        Destroy(charactersParent.gameObject);
        playerAnimator = gameObject.AddComponent<Animator>();
        yield return new WaitForSeconds(0.01f);
        playerRenderer = playerMesh.GetComponent<SkinnedMeshRenderer>();
        playerAnimator.runtimeAnimatorController = controller;
        playerAnimator.avatar = avatar;
        playerRenderer.material = playerMat;

        playerStats = GetComponent<PlayerStats>();
        playerStats.isLocalPlayer = true;
        playerStats.playerController = this;

        isAssignmentsDone = true;
        playerSoundManager.CheckGender();
    }
}
