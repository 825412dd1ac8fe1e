/*
 * Static helpers that write game progress into Unity PlayerPrefs under fixed key names. Each call
 * overwrites the earlier value for its keys. Scores are stored as floats and all counters and
 * flags as ints. Reading code must use the same key strings, so renaming a key here leaves the
 * stored value unreachable.
 */
using UnityEngine;

public class SaveDatas {
	
	public static void SaveLastScore(float currentScore)
	{
	PlayerPrefs.SetFloat("CurrentScore", currentScore);
	}
	
	public static void SaveBestScore(float bestScore)
	{
	PlayerPrefs.SetFloat("BestScore", bestScore);
	}

	/// <summary>
	/// Writes all three counts together, so callers must pass current values for every colour, not
	/// just the one that changed.
	/// </summary>
	public static void SaveCountCrystal(int contBlue, int contRed, int contNeutral)
	{
	PlayerPrefs.SetInt("ContBlue", contBlue);
	PlayerPrefs.SetInt("ContRed", contRed);
	PlayerPrefs.SetInt("ContNeutral", contNeutral);
	}
	
	public static void SaveUnlockeds(int ul0, int ul1, int ul2, int ul3, int ul4)
	{
	PlayerPrefs.SetInt("ul0", ul0);
	PlayerPrefs.SetInt("ul1", ul1);
	PlayerPrefs.SetInt("ul2", ul2);
	PlayerPrefs.SetInt("ul3", ul3);
	PlayerPrefs.SetInt("ul4", ul4);
	}
	
		
	public static void SaveCurrentNave(int cnave)
	{
	PlayerPrefs.SetInt("TheCurrentNave",cnave); 
	}

	public static void SaveDefenceLevel(int defenceLevel)
	{
	PlayerPrefs.SetInt("DefenceLevel", defenceLevel); 
	}
	
	public static void SaveNumPlay(int play)
    {
    PlayerPrefs.SetInt("NumPlay", play);
    }
	
	public static void SaveCutAds(int cutAds)
    {
    PlayerPrefs.SetInt("CutAds", cutAds);
    }
    
    public static void SaveCountAds(int countAds)
	{
	PlayerPrefs.SetInt("CountAds", countAds);
	}
	
	public static void SaveTutOk(int tutOk)
	{
	PlayerPrefs.SetInt("TutorialOk", tutOk);
	}
	
	/// <summary>
	/// Each of the six values goes to its own numbered key, Challenge0 through Challenge5.
	/// </summary>
	public static void SaveChallenges(int c0, int c1, int c2, int c3, int c4, int c5)
	{
	PlayerPrefs.SetInt("Challenge0", c0); 
	PlayerPrefs.SetInt("Challenge1", c1);
	PlayerPrefs.SetInt("Challenge2", c2);
	PlayerPrefs.SetInt("Challenge3", c3);
	PlayerPrefs.SetInt("Challenge4", c4);
	PlayerPrefs.SetInt("Challenge5", c5);
	}

    public static void SaveUps(int upAll, int upScore, int upBoss)
    {
    PlayerPrefs.SetInt("UPALL", upAll);
    PlayerPrefs.SetInt("UPSCORE", upScore);
    PlayerPrefs.SetInt("UPBOSS", upBoss);
    }
}
