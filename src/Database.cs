/*
 * Stores the game's settings and progress in Unity PlayerPrefs through static Save/Load pairs,
 * with each pair sharing one key. Per-player data uses keys built from "Player_" plus the player
 * index. Awake seeds the FirstInstalation and FirstRaceDone keys from the tutorial flag before it
 * checks for a first install. The static fields and showingLeaderboard live only in memory.
 * Several setters write without flushing, so their values reach disk on the next PlayerPrefs.Save.
 */
using UnityEngine;
using System;
using AlleTro;

public class Database : MonoBehaviour
{
	public static bool Buying = false;
	
	#region XP Levels
	
	/// <summary>
	/// Kept only in memory, unlike the stored values, so it starts as false on each launch. It is
	/// set and read through SaveShowingLeaderboard and LoadShowingLeaderboard.
	/// </summary>
	private static bool showingLeaderboard = false;
	
	public static XPLevel.Reward RewardXP;
	
	public static float RequiredXP;
	
	/// <summary>
	/// Indexed by player index and read by ReachedPlayerLevelXP, so it must be filled before that
	/// call, with an entry for each index passed.
	/// </summary>
	public static int[] UnlockPlayerLevelXP;
	
	public static int MaxLevelXP;
	
	#endregion
	
	/// <summary>
	/// Order matters here: initFirstInstall must create the key before IsFirstInstalation reads it.
	/// For example, a user who finished the tutorial but has no FirstInstalation key gets "False",
	/// so no install event is logged.
	/// </summary>
	void Awake()
	{
        initFirstInstall();
        initFirstRace();
		
		if (IsFirstInstalation())
		{
			// Logged once, because FirstInstalationDone then stores "False" and later Awake calls
			// skip this branch.
			Bridge.logEventGoogleAnalytics("Install", "_", "_");
			FirstInstalationDone();
		}
	}

	public static void SaveToDisk()
	{
		PlayerPrefs.Save();
	}
	
	public static void SaveCoins(int coins)
	{
		// guardar monedas
		PlayerPrefs.SetInt("Coins", coins);
		PlayerPrefs.Save();
		
		// Listeners are notified only after the value is written and flushed, so a listener that
		// calls LoadCoins sees the new amount.
		EventManager.OnSaveCoins();
	}
	
	public static int LoadCoins()
	{
		// load coins
		return PlayerPrefs.GetInt("Coins", 0);
	}
	
	public static void SaveHighscore(int meters)
	{
		// guardar un nuevo highscore
		PlayerPrefs.SetInt("HighScoreUser", meters);
		PlayerPrefs.Save();
	}
	
	public static int LoadHighscore()
	{
		// load highscore
		return PlayerPrefs.GetInt("HighScoreUser", 0);
	}

	public static void SaveLastScore(float meters)
	{
		PlayerPrefs.SetFloat("ScoreUser", meters);
		PlayerPrefs.Save();
	}

	public static float LoadLastScore()
	{
		return PlayerPrefs.GetFloat("ScoreUser", 0);
	}

	public static void SaveTutorialDone(bool done)
	{
		PlayerPrefs.SetInt("TutorialDone", done ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool LoadTutorialDone()
	{
		// Any nonzero stored int counts as true, and a missing key gives 0, which is false.
		return PlayerPrefs.GetInt("TutorialDone", 0) == 0 ? false : true;
	}
    
    public static void SaveFirstRaceDone()
    {
        PlayerPrefs.SetString("FirstRaceDone", "True");
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Preferencia corregida (Puede estar malformada)
    /// </summary>
    private void initFirstRace()
    {
        // Runs only when the key is absent and copies the tutorial flag, so a player who already
        // finished the tutorial is treated as having finished the first race.
        if (!PlayerPrefs.HasKey("FirstRaceDone"))
            PlayerPrefs.SetString("FirstRaceDone", LoadTutorialDone() ? "True" : "False");
    }
    
    /// <returns>
    /// Cargar preferencia, si no existe, corregir y devolver.
    /// </returns>
    public static bool IsFirstRaceDone()
    {
        // When the key is missing, the default matches initFirstRace. A stored value must parse as
        // True or False, ignoring case, or Boolean.Parse throws FormatException.
        return Boolean.Parse(PlayerPrefs.GetString("FirstRaceDone", LoadTutorialDone() ? "True" : "False"));
    }
	
	public static void SaveSound(bool soundEnabled)
	{
		PlayerPrefs.SetInt("SoundOptionUser", soundEnabled ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool LoadSound()
	{
		// Sound defaults to on (1) when it was never saved.
		return PlayerPrefs.GetInt("SoundOptionUser", 1) == 0 ? false : true;
	}
	
	public static void SaveTotalCheckpoints(int num)
	{
		PlayerPrefs.SetInt("TotalCheckpoints", num);
		PlayerPrefs.Save();
	}
	
	public static int LoadTotalCheckpoints()
	{
		return PlayerPrefs.GetInt("TotalCheckpoints", 0);
	}
	
	public static bool AllPlayersBought()
	{
		// comprobar si ya se han desbloqueado todos los players
		
		CoreConfig config = CoreConfig.Instance;
		// Returns true when the players list is empty and stops at the first locked index.
		for (int i = 0; i < config.players.Count; i++)
		{
			if (!LoadUnlockPlayer(i))
				return false;
		}

		return true;
	}
	
	public static void SaveNoAds(bool bought)
	{
		PlayerPrefs.SetInt("NoAdsPurchaseDone", bought ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool LoadNoAds()
	{
		return PlayerPrefs.GetInt("NoAdsPurchaseDone", 0) == 0 ? false : true;
	}
	
	public static void SaveUnlockAll(bool bought)
	{
		PlayerPrefs.SetInt("UnlockAllPurchaseDone", bought ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool LoadUnlockAll()
	{
		return PlayerPrefs.GetInt("UnlockAllPurchaseDone", 0) == 0 ? false : true;
	}
	
	public static void SaveUnlockPlayer(int index, bool bought)
	{
		// Index 3 maps to the key "Player_3", and a missing key loads as locked.
		PlayerPrefs.SetInt("Player_"+index, bought ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool LoadUnlockPlayer(int index)
	{
		return PlayerPrefs.GetInt("Player_"+index, 0) == 0 ? false : true;
	}
	
	public static void ResetPlayers()
	{
		CoreConfig config = CoreConfig.Instance;
		for (int i = 0; i < config.players.Count; i++)
		{
			// Each call flushes to disk, so the loop saves once per player.
			SaveUnlockPlayer(i, false);
		}
	}
	
	public static void SaveSpeedUpgradedLevels(int player, int level)
	{
		// Player 2 maps to the key "Player_2_SpeedLevel", and a missing key loads as level 0. The
		// Turbo, Combo and Hit methods follow the same pattern.
		PlayerPrefs.SetInt("Player_"+player+"_SpeedLevel", level);
		PlayerPrefs.Save();
	}

	public static int LoadSpeedUpgradedLevels(int player)
	{
		return PlayerPrefs.GetInt("Player_"+player+"_SpeedLevel", 0);
	}
	
	public static void SaveTurboUpgradedLevels(int player, int level)
	{
		PlayerPrefs.SetInt("Player_"+player+"_TurboLevel", level);
		PlayerPrefs.Save();
	}

	public static int LoadTurboUpgradedLevels(int player)
	{
		return PlayerPrefs.GetInt("Player_"+player+"_TurboLevel", 0);
	}
	
	public static void SaveComboUpgradedLevels(int player, int level)
	{
		PlayerPrefs.SetInt("Player_"+player+"_ComboLevel", level);
		PlayerPrefs.Save();
	}

	public static int LoadComboUpgradedLevels(int player)
	{
		return PlayerPrefs.GetInt("Player_"+player+"_ComboLevel", 0);
	}
	
	public static void SaveHitUpgradedLevels(int player, int level)
	{
		PlayerPrefs.SetInt("Player_"+player+"_HitLevel", level);
		PlayerPrefs.Save();
	}

	public static int LoadHitUpgradedLevels(int player)
	{
		return PlayerPrefs.GetInt("Player_"+player+"_HitLevel", 0);
	}
	
	public static void ResetUpgrades()
	{
		CoreConfig config = CoreConfig.Instance;
		for (int i = 0; i < config.players.Count; i++)
		{
			// Writes the same keys as the four upgrade setters, but without Save, so the zeros
			// persist on the next PlayerPrefs.Save.
			PlayerPrefs.SetInt("Player_"+i+"_SpeedLevel", 0);
			PlayerPrefs.SetInt("Player_"+i+"_TurboLevel", 0);
			PlayerPrefs.SetInt("Player_"+i+"_ComboLevel", 0);
			PlayerPrefs.SetInt("Player_"+i+"_HitLevel", 0);
		}
	}

    public static void SaveFacebookButton(bool isEnabled)
    {
        // Stored as the strings True or False so that LoadFacebookButton can pass them to
        // Boolean.Parse. This value is not flushed here.
        if (isEnabled) PlayerPrefs.SetString("FacebookButton", "True");
        else PlayerPrefs.SetString("FacebookButton", "False");
    }

    public static bool LoadFacebookButton()
    {
        return Boolean.Parse(PlayerPrefs.GetString("FacebookButton", "False"));
    }

    public static void SaveTwitterButton(bool isEnabled)
    {
        if (isEnabled) PlayerPrefs.SetString("TwitterButton", "True");
        else PlayerPrefs.SetString("TwitterButton", "False");
    }

    public static bool LoadTwitterButton()
    {
        return Boolean.Parse(PlayerPrefs.GetString("TwitterButton", "False"));
    }

    public static void SaveGooglePlusButton(bool isEnabled)
    {
        if (isEnabled) PlayerPrefs.SetString("GooglePlusButton", "True");
        else PlayerPrefs.SetString("GooglePlusButton", "False");
    }

    public static bool LoadGooglePlusButton()
    {
        return Boolean.Parse(PlayerPrefs.GetString("GooglePlusButton", "False"));
    }

    private void initFirstInstall()
    {
        // The inverse of the tutorial flag: a finished tutorial means this is not a first install.
        if (!PlayerPrefs.HasKey("FirstInstalation"))
            PlayerPrefs.SetString("FirstInstalation", LoadTutorialDone() ? "False" : "True");
    }
	
	public static void FirstInstalationDone()
	{
		PlayerPrefs.SetString("FirstInstalation" , "False");
	}
    
    public static bool IsFirstInstalation()
    {
        // Uses the same default as initFirstInstall, so the result is consistent even if Awake has
        // not run yet.
        return Boolean.Parse(PlayerPrefs.GetString("FirstInstalation", LoadTutorialDone() ? "False" : "True"));
    }

    public static void SavePlayerConnectionAttemps(int playerConnectionAttemps)
    {
        // Not flushed here.
        PlayerPrefs.SetInt("PlayerConnectionAttemps", playerConnectionAttemps);
    }

    public static int LoadPlayerConnectionAttemps()
    {
        return PlayerPrefs.GetInt("PlayerConnectionAttemps", 0);
    }

    public static void SavePlayerConnected(bool isPlayerConnected)
    {
        PlayerPrefs.SetString("PlayerConnected", isPlayerConnected ? "True" : "False");
    }

    public static bool LoadPlayerConnected()
    {
        return Boolean.Parse(PlayerPrefs.GetString("PlayerConnected", "False"));
    }

    public static void SaveShowingLeaderboard(bool isShowingLeaderboard)
    {
        // Only the static field changes, and nothing is written to PlayerPrefs.
        showingLeaderboard = isShowingLeaderboard;
    }

    public static bool LoadShowingLeaderboard()
    {
        return showingLeaderboard;
    }

    public static void SavePlayerAchievements(int achievements)
    {
        PlayerPrefs.SetInt("PlayerAchievements", achievements);
    }

    public static int LoadPlayerAchievements()
    {
        return PlayerPrefs.GetInt("PlayerAchievements", 0);
    }
    
    public static void SaveTimeGoogleSync(long time)
    {
        // The long is stored as a string because PlayerPrefs offers no 64-bit integer setter. For
        // example, 1234 is stored as "1234".
        PlayerPrefs.SetString("GoogleSyncTime", "" + time);
    }
    
    public static long LoadTimeGoogleSync()
    {
        string timeSync = PlayerPrefs.GetString("GoogleSyncTime", "");
        // An empty or missing value returns -1, meaning never saved. Any other text must be a
        // valid Int64, or Int64.Parse throws.
        return timeSync == "" ? -1 : Int64.Parse(timeSync);
    }
    
    public static void SaveTimeOfNewDay(long time)
    {
        PlayerPrefs.SetString("NewDayTime", "" + time);
    }
    
    public static long LoadTimeOfNewDay()
    {
        string timeNewDay = PlayerPrefs.GetString("NewDayTime", "");
        // Follows the same -1 rule as LoadTimeGoogleSync.
        return timeNewDay == "" ? -1 : Int64.Parse(timeNewDay);
    }

    public static void SaveXP(float xp)
    {
        PlayerPrefs.SetFloat("XP", xp);
    }

    public static float LoadXP()
    {
        return PlayerPrefs.GetFloat("XP", 0);
    }

    public static void SaveLevelXP(int nLevel)
    {
        PlayerPrefs.SetInt("XPLevel", nLevel);
    }

    public static int LoadLevelXP()
    {
        return PlayerPrefs.GetInt("XPLevel", 0);
    }

    public static bool ReachedPlayerLevelXP(int nPlayer)
    {
        // If UnlockPlayerLevelXP[2] is 5, a stored level of 4 gives false and a level of 5 gives
        // true. An index outside the array throws IndexOutOfRangeException.
        return UnlockPlayerLevelXP[nPlayer] <= LoadLevelXP();
    }
    
    public static void SaveBossOdds(float odds)
    {
        PlayerPrefs.SetFloat("bossOdds", odds);
    }

    public static float LoadBossOdds(float defaultvalue)
    {
        // The caller supplies the fallback used when bossOdds has never been saved.
        return PlayerPrefs.GetFloat("bossOdds", defaultvalue);
    }
}
