/*
 * Holds the game's saved counters (round time multiplier, kanji, score, total kills, best kills in
 * a round, rounds without ads), each stored in PlayerPrefs. Every getter reads PlayerPrefs
 * directly, so values written by any instance survive restarts. The private fields only mirror the
 * last value set. Awake keeps the first instance as the singleton and runs FirstTimeExecutions,
 * which seeds the multiplier once per install.
 */
using UnityEngine;
using UnityEngine.UI;

#region GameConst
public class GameConstants : MonoBehaviour
{
	public static GameConstants Instance; // singleton

	#region GAME ConstVAR
	private int currentKanji;
    private int currentScore;
    private float currentRoundTimeMultiplier;
    private int totalKillOnRound;
   
	private int roundWithoutAds;
	private int totalKill;
    #endregion


	#region SINGLETON AWAKE FUNCTION
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
            FirstTimeExecutions();
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
    
    public void Init()
    {   
        
    }
    #endregion

    

    /// <summary>
    /// PlayerPrefs.GetFloat returns 0 for a missing key, which is why FirstTimeExecutions writes 1
    /// on the first run.
    /// </summary>
    public float ROUNDTIMEMULTIPLIER
    {
        get
        {
            return PlayerPrefs.GetFloat("RoundTimeMultiplier");
        }

        set
        {
            currentRoundTimeMultiplier = value;
            PlayerPrefs.SetFloat("RoundTimeMultiplier", currentRoundTimeMultiplier);
        }
    }

    /// <summary>
    /// A missing key reads as 0 through PlayerPrefs.GetInt, as for every int counter here.
    /// </summary>
    public int KANJI
    {
        get
        {
            return PlayerPrefs.GetInt("Kanji");
        }

        set
        {
            currentKanji = value;
            PlayerPrefs.SetInt("Kanji", currentKanji);
        }
    }

    public int SCORE
    {
        get
        {
            return PlayerPrefs.GetInt("Score");
        }

        set
        {
            currentScore = value;
            PlayerPrefs.SetInt("Score", currentScore);
        }
    }

	
	public int TOTALKILL
	{
		get
		{
			return PlayerPrefs.GetInt("TotalKill");
		}
		
		set
		{
			totalKill = value;
			PlayerPrefs.SetInt("TotalKill", totalKill);
		}
	}

    public int TOTALKILLONROUND
	{
		get
		{
			return PlayerPrefs.GetInt("TotalKillOnRound");
		}
		
		set
		{
            // Only a value at least as large as the stored one is saved, so this keeps a running
            // best. With 12 stored, setting 9 is ignored and setting 15 stores 15.
            if (value >= PlayerPrefs.GetInt("TotalKillOnRound"))
            {
                totalKillOnRound = value;
                PlayerPrefs.SetInt("TotalKillOnRound", totalKillOnRound);
            }
		}
	}

    public int ROUNDWITHOUTADS
    {
        get
        {
            return PlayerPrefs.GetInt("RoundWithoutAds");
        }

        set
        {
            roundWithoutAds = value;
            PlayerPrefs.SetInt("RoundWithoutAds", roundWithoutAds);
        }
    }

    public void FirstTimeExecutions ()
    {
        // The marker key makes the seeding run once. Later launches skip it even if the multiplier
        // was changed since.
        if (!PlayerPrefs.HasKey("FirstTimeExecutions"))
        {
            PlayerPrefs.SetInt("FirstTimeExecutions", 1);
            ROUNDTIMEMULTIPLIER = 1f;
        }


    }
}
#endregion
