/*
 * Plays sound effects from assigned AudioSources and keeps a mute flag in PlayerPrefs under
 * MuteCondition, where 0 means sound on. PlaySound checks the stored flag on every call.
 * ChangeMuteCondition flips it, and CheckMuteCondition reapplies it, for example after a scene
 * loads. Both route through MuteSound, which sets the mute state of the sources and restarts
 * background music when unmuting.
 */
using UnityEngine;
#region SOUND DECLARATIONS
#endregion

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance; // singleton

	#region SOUND INSTANCES
    public AudioSource bgMusic;
    public AudioSource coinCollect;
    public AudioSource buttonClick;
    public AudioSource powerAttack;
    public AudioSource selectCharacter;
    public AudioSource teleport;
    public AudioSource roundComplete;



    #endregion
	#region SINGLETON AWAKE FUNCTION
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
	#endregion


    /// <summary>
    /// A missing key reads as 0, so sound is on by default on a fresh install.
    /// </summary>
    public int MUTECONDITION  
    {
        get
        {
            return PlayerPrefs.GetInt("MuteCondition");
        }

        set
        {
            PlayerPrefs.SetInt("MuteCondition", value);
        }
    }


    public void PlaySound(Sound currentSound)
    {
        // Any stored value other than 0 silences every effect here, even without MuteSound having
        // run.
        if (MUTECONDITION ==0)
        {
            switch (currentSound)
            {
                case Sound.ButtonClick:
                    buttonClick.Play();
                    break;
                case Sound.CoinCollect:
                    coinCollect.Play();
                    break;
                case Sound.PowerAttack:
                    powerAttack.Play();
                    break;
                case Sound.SelectCharacter:
                    selectCharacter.Play();
                    break;
                case Sound.Teleport:
                    teleport.Play();
                    break;
                case Sound.RoundComplete:
                    roundComplete.Play();
                    break;
            }
        }
        
    }

    public void StopSound(Sound currentSound)
    {
        // Each case calls Stop on its source, while PlaySound's mute check is not applied here.
        switch (currentSound)
        {
            case Sound.ButtonClick:
                buttonClick.Stop();
                break;
            case Sound.CoinCollect:
                coinCollect.Stop();
                break;
            case Sound.PowerAttack:
                powerAttack.Stop();
                break;
            case Sound.SelectCharacter:
                selectCharacter.Stop();
                break;
        }
    }

    public void ChangeMuteCondition ()
    {
        // Any nonzero stored value counts as muted, so the toggle always returns to 0 from it.
        if (MUTECONDITION == 0)
        {
            MUTECONDITION = 1;
            MuteSound(true);
        }
        else
        {
            MuteSound(false);
            MUTECONDITION = 0;
        }
    }

    public int CheckMuteCondition ()
    {
        // Only an exact 1 applies mute. A stored 2 unmutes the sources, yet PlaySound still stays
        // silent because 2 is not 0.
        if (MUTECONDITION == 1)
        {
            MuteSound(true);
        }
        else
        {
            
            MuteSound(false);
        }

        // Returns the stored flag after applying it, so a caller can set a toggle's display to
        // match.
        return MUTECONDITION;
    }


    public void MuteSound (bool isMute)
    {
        bgMusic.mute = isMute;
        buttonClick.mute = isMute;
        coinCollect.mute = isMute;
        powerAttack.mute = isMute;
        selectCharacter.mute = isMute;

        // Unmuting also starts the background music if it had stopped, while muting leaves it
        // playing silently.
        if(!isMute)
        {
            if (!bgMusic.isPlaying)
            {
                bgMusic.Play();
            }
        }

    }
}
