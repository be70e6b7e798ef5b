/*
 * Plays a randomly chosen attack or death voice clip on the character's audio source, drawing from
 * the male or female clip lists. Both controllers call CheckGender once their character index is
 * set, so isMale is settled before the play methods run. The index comes from OpponentController
 * when the object has one, otherwise from PlayerController. Sounds play only while the sound
 * manager's mute value is 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSoundManager : MonoBehaviour
{
    public bool isMale;
    public AudioSource playerAudioSource;
    public List<AudioClip> maleAttackClips;
    public List<AudioClip> femaleAttackClips;

    public List<AudioClip> maleDeathClips;
    public List<AudioClip> femaleDeathClips;

    private int currentPlayer;
    private bool isSexFound;
    /// <summary>
    /// Character indices listed here count as female. Any index not found, including one in neither
    /// array such as 29, falls through to male.
    /// </summary>
    private int[] femalePlayers = { 0, 9, 14, 17, 28 };
    private int[] malePlayers = { 1, 2, 3, 4, 5, 6, 7, 8, 10, 11, 12, 13, 15, 16, 18, 19, 20, 21, 22, 23,
        24, 25, 26, 27 };

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayAttackSound()
    {
        if (SoundManager.Instance.MUTECONDITION == 0)
        {
            if (isMale)
            {
                // Random.Range with ints excludes the upper bound, so the index runs from 0 to
                // Count - 1.
                playerAudioSource.clip = maleAttackClips[Random.Range(0, maleAttackClips.Count)];
            }
            else
            {
                playerAudioSource.clip = femaleAttackClips[Random.Range(0, femaleAttackClips.Count)];
            }

            playerAudioSource.Play();
        }
    }

    public void PlayDeathSound()
    {
        if (SoundManager.Instance.MUTECONDITION == 0)
        {
            if (isMale)
            {
                playerAudioSource.clip = maleDeathClips[Random.Range(0, maleDeathClips.Count)];
            }
            else
            {
                playerAudioSource.clip = femaleDeathClips[Random.Range(0, femaleDeathClips.Count)];
            }

            playerAudioSource.Play();
        }
    }


    public void CheckGender()
    {
        if (GetComponent<OpponentController>())
        {
            currentPlayer = GetComponent<OpponentController>().currentPlayer;
        }
        else
        {
            currentPlayer = GetComponent<PlayerController>().currentPlayer;
        }
        isSexFound = false;

        for (int i = 0; i < femalePlayers.Length; i++)
        {
            if (currentPlayer == femalePlayers[i])
            {
                isMale = false;
                isSexFound = true;
                i = femalePlayers.Length;
            }
        }

        if (!isSexFound)
        {
            isMale = true;
        }
    }
}
