/*
 * Reads tuning sheets from a spreadsheet asset's offline JSON and applies them to the game at
 * startup. Awake picks the real or test spreadsheet and starts LoadData. LoadData runs nine
 * readers in a fixed order, one per frame. Each reader turns one sheet's JsonArray into values
 * written on CoreConfig.Instance or on the main camera's CameraFollow, or sent through an
 * EventManager initialization event. The shared dataOK flag chains the readers, and after them
 * each worksheet's cache is cleared in turn, with one more progress step per sheet.
 */
using NiceJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies tuning values from the spreadsheet's offline data into CoreConfig and broadcasts them
/// through EventManager while reporting loading progress.
/// </summary>
public class GoogleDatabase : MonoBehaviour
{
    /// <summary>
    /// Awake loads testDatabase for any value other than Real or Disabled.
    /// </summary>
    public enum DatabaseType
    {
        Real,
        Test,
        Disabled
    }

    /// <summary>
    /// Only Awake reads this, so changing it after Awake has no effect on a load that has already
    /// started.
    /// </summary>
    public DatabaseType databaseType = DatabaseType.Real;

    [Tooltip("Base de datos real, las variable se sabe con certeza que existen y corresponden")]
    public AlleTro.GoogleSpreadsheet realDatabase;

    [Tooltip("Base de datos de pruebas, las variable que contienen puede que no exitan o que esten reenombradas")]
    public AlleTro.GoogleSpreadsheet testDatabase;

    /// <summary>
    /// Once any reader returns false, the &amp;&amp; short-circuits and every later reader is
    /// skipped, so no sheets after the failure are applied.
    /// </summary>
    private bool dataOK = true;
	
	/// <summary>
	/// StartCoroutine runs LoadData at once, up to its first yield. So the Players sheet is read
	/// and the first progress event is sent inside Awake itself, and later sheets follow on later
	/// frames. With Disabled, nothing loads and no progress event is sent.
	/// </summary>
	void Awake()
	{		
		// Load data
		if (databaseType != DatabaseType.Disabled)
		{
			// Test sheets may have renamed or missing columns. That surfaces as a
			// KeyNotFoundException, which each reader turns into a false return.
			if (databaseType == DatabaseType.Real) StartCoroutine(LoadData(realDatabase));
			else StartCoroutine(LoadData(testDatabase));
	    }
	}
    
	/// <summary>
	/// Coroutine that yields one frame after each sheet so the progress bar can update between
	/// steps.
	/// </summary>
	IEnumerator LoadData(AlleTro.GoogleSpreadsheet database)
	{
        // calculate iteration for event "OnLoading"
        float loadingStep = 1f / (database.worksheetNames.Count * 2f);
        
        #region Players
        
        // The step is 1/(2N) for N worksheet names, and the method sends 9 + N steps: nine for the
        // readers, then one clear per sheet. With N = 9 that is 18 steps of 1/18, totalling 1.
        // With N = 0 the division gives positive infinity. GetOfflineData sits inside the right
        // operand of &&, so it is not called at all once dataOK is false.
        dataOK = dataOK && readDatabasePlayers(database.GetOfflineData("Players"));
        
        // This is sent whether the reader succeeded, failed or was skipped, so progress advances
        // the same way in every case.
        EventManager.OnLoading(loadingStep);
        yield return 0;
        
        #endregion
        
        #region Upgrades
        
        dataOK = dataOK && readDatabaseUpgrades(database.GetOfflineData("Upgrades"));
        
        EventManager.OnLoading(loadingStep);
        yield return 0;
        
        #endregion
        
        #region Checkpoints
        
        // If this reader fails, Spawn and every later reader are skipped, so OnInitializeSpawn,
        // OnInitializeOpponent and OnInitializeXPLevels are never raised.
        dataOK = dataOK && readDatabaseCheckpoints(database.GetOfflineData("Checkpoints"));
        
        EventManager.OnLoading(loadingStep);
        yield return 0;
        
        #endregion
        
        #region Spawn
        
        dataOK = dataOK && readDatabaseSpawn(database.GetOfflineData("Spawn"));
        
         EventManager.OnLoading(loadingStep);
        yield return 0;
        
        #endregion
        
        #region Camera
        
        // A missing main camera throws out of the coroutine here. That ends the coroutine before
        // the remaining sheets and the cache clearing run.
        dataOK = dataOK && readDatabaseCamera(database.GetOfflineData("Camera"));
        
        EventManager.OnLoading(loadingStep);
        yield return 0;
        
        #endregion
        
        #region Opponent

        dataOK = dataOK && readDatabaseOpponent(database.GetOfflineData("Opponent"));
        
        EventManager.OnLoading(loadingStep);
        yield return 0;
        
        #endregion
        
        #region Levels XP

        dataOK = dataOK && readDatabaseLevelsXP(database.GetOfflineData("LevelsXP"));
        
        EventManager.OnLoading(loadingStep);
        yield return 0;
        
        #endregion
        
         #region GeneralConfig

        // GeneralConfig is applied after the Spawn and Opponent data have already been broadcast,
        // so those listeners get their data before these CoreConfig values change.
        dataOK = dataOK && readDatabaseGeneralConfig(database.GetOfflineData("GeneralConfig"));
        
        EventManager.OnLoading(loadingStep);
        yield return 0;
        
        #endregion
        
        #region GameplayEvents

        // The final dataOK value stays on the component, and the cache clearing below runs
        // whatever its value is.
        dataOK = dataOK && readDatabaseGameplayEvents(database.GetOfflineData("GameplayEvents"));
        
        EventManager.OnLoading(loadingStep);
        yield return 0;
        
        #endregion
        
         #region Clear caches
         
        // Calling GetData with null arguments is used here to clear each sheet's cache, advancing
        // the progress bar once per sheet.
        for (int i = 0; i < database.worksheetNames.Count; ++i)
        {
            // clear cache
            database.GetData(null, null, database.worksheetNames[i]);

            // increment progress bar
            EventManager.OnLoading(loadingStep);
            // Each cleared sheet costs one frame, so clearing N sheets takes N more frames after
            // the readers.
            yield return 0;
        }
        
        #endregion
	}


    #region  Database Readers
    /// <summary>
    /// Walks every row in order and copies its speed, turbo, combo and hit columns onto
    /// CoreConfig.Instance.players at the same index. The copied values include each ability's
    /// upgrade start level and its number of upgradeable levels. It returns false for a null array
    /// or a missing column. An empty array writes nothing and returns true.
    /// </summary>
    bool readDatabasePlayers(JsonArray database)
    {
		// The row number also serves as the player index. More rows than configured players
		// overflow the list, and ArgumentOutOfRangeException is not caught here.
		int i = 0;
		
        if (database == null) return false;
        
		// Only a missing column is caught. A failed cast or a bad index propagates out of the
		// coroutine. Values written before the failure stay applied.
		try
		{
			for (int j = 0; j < database.Count; ++j)
            {
                JsonNode row = database[j];
                
                CoreConfig.PlayerData player = CoreConfig.Instance.players[i];
                
			    #region Speed
			    player.speed.speedPlayer_GameDirectionFW = (float)row["speed_GameForward"];
			    player.speed.speedPlayer_GameDirectionBW = (float)row["speed_GameBackward"];
			    player.speed.speedPlayer_GameDirectionST = (float)row["speed_GameStatic"];
			    player.speed.speedPlayer_GameShots = (float)row["speed_GameShots"];
			    player.speed.speedPlayerMax = (float)row["speed_max"];
			    player.speed.upgrade.startLevel = (int)row["speed_start_level"];
			    player.speed.upgrade.upgradeableLevels = (int)row["speed_upgradeable_levels"];
			    #endregion
			    
			    #region Turbo
			    player.turbo.turboSpeedInc = (float)row["turbo_speed_inc"];
			    player.turbo.turboDuration = (float)row["turbo_duration"];
			    player.turbo.upgrade.startLevel = (int)row["turbo_start_level"];
			    player.turbo.upgrade.upgradeableLevels = (int)row["turbo_upgradeable_levels"];
			    #endregion
			    
			    #region Combo
			    player.combo.comboSpeedInc = (float)row["combo_speed_inc"];
			    player.combo.comboDuration = (float)row["combo_duration"];
			    player.combo.upgrade.startLevel = (int)row["combo_start_level"];
			    player.combo.upgrade.upgradeableLevels = (int)row["combo_upgradeable_levels"];
			    #endregion
			    
			    #region Hit
			    player.hit.hitSpeedDec = (float)row["hit_speed_dec"];
			    player.hit.hitDuration = (float)row["hit_duration"];
			    player.hit.upgrade.startLevel = (int)row["hit_start_level"];
			    player.hit.upgrade.upgradeableLevels = (int)row["hit_upgradeable_levels"];
			    #endregion

			    // i advances only after a full row has been applied, so at the top of each pass it
			    // equals j.
			    i++;
			}
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
            return false;
		}
        return true;
    }
	
	/// <summary>
	/// Needs at least four rows, which are read by position rather than by any name column. A
	/// missing delta column returns false after the earlier rows' values are already stored in
	/// CoreConfig.
	/// </summary>
	bool readDatabaseUpgrades(JsonArray database)
    {
		if (database == null) return false;
        
		try
		{
			// Rows are fixed by position: 0 speed, 1 turbo, 2 combo, 3 hit. Speed uses the shared
			// column as its max-speed delta, while the others use it as a duration delta.
			CoreConfig.Instance.speedUpgrade.levelDeltaSpeed = (float)database[0]["delta_speed"];
			CoreConfig.Instance.speedUpgrade.levelDeltaSpeedMax = (float)database[0]["delta_speedMax/Duration"];
			
			CoreConfig.Instance.turboUpgrade.levelDeltaSpeed = (float)database[1]["delta_speed"];
			CoreConfig.Instance.turboUpgrade.levelDeltaDuration = (float)database[1]["delta_speedMax/Duration"];
			
			CoreConfig.Instance.comboUpgrade.levelDeltaSpeed = (float)database[2]["delta_speed"];
			CoreConfig.Instance.comboUpgrade.levelDeltaDuration = (float)database[2]["delta_speedMax/Duration"];
			
			CoreConfig.Instance.hitUpgrade.levelDeltaSpeed = (float)database[3]["delta_speed"];
			CoreConfig.Instance.hitUpgrade.levelDeltaDuration = (float)database[3]["delta_speedMax/Duration"];
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
            return false;
		}
        return true;
    }

	/// <summary>
	/// Fills both checkpoint time lists in place, pairing row 0 (ShotsOn) with row 1 (ShotsOff)
	/// column by column. The lengths of the lists are never changed.
	/// </summary>
	bool readDatabaseCheckpoints(JsonArray database)
	{
		if (database == null) return false;
        
		try
		{
			// Columns are read as "t0".."tN", where N is taken from the value count of row 0.
			// Extra columns beyond the configured checkpoint list are ignored. Row 1 must also
			// have each tN, and ShotsOff is assumed to be at least as long as ShotsOn.
			for (int c = 0; c < ((JsonObject)database[0]).Values.Count; c++)
			{
				// Example: row 0 holds t0..t4 plus one other column (6 values), and ShotsOn has 10
				// entries. Then c = 5 looks up "t5", throws KeyNotFoundException and returns
				// false, with t0..t4 already written. If ShotsOn had only 4 entries, c = 4 and c =
				// 5 would be skipped and the call would return true.
				if (c < CoreConfig.Instance.checkpointTimes_ShotsOn.Count)
				{
					CoreConfig.Instance.checkpointTimes_ShotsOn[c] = (float)database[0]["t"+c];
					CoreConfig.Instance.checkpointTimes_ShotsOff[c] = (float)database[1]["t"+c];
				}
			}
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
            return false;
		}
        return true;
	}
	
	/// <summary>
	/// Reads row 0 only, and any later rows are ignored. Fields are written top to bottom, so a
	/// missing column returns false with the fields above it already updated.
	/// </summary>
	bool readDatabaseGeneralConfig(JsonArray database)
	{
		if (database == null) return false;
        
		try
		{
			// Player and opponent
			CoreConfig.Instance.accelPlayerFw = (float)database[0]["accel_player_fw"];
			CoreConfig.Instance.accelPlayerBw = (float)database[0]["accel_player_bw"];
			CoreConfig.Instance.accelOpponentFw_GameDirectionFW = (float)database[0]["accel_opponent_fw_GameForward"];
			CoreConfig.Instance.accelOpponentBw_GameDirectionFW = (float)database[0]["accel_opponent_bw_GameForward"];
			CoreConfig.Instance.accelOpponentFw_GameDirectionBW = (float)database[0]["accel_opponent_fw_GameBackward"];
			CoreConfig.Instance.accelOpponentBw_GameDirectionBW = (float)database[0]["accel_opponent_bw_GameBackward"];
			CoreConfig.Instance.superAccelOpponentFw_GameDirectionBW = (float)database[0]["superAccel_opponent_fw_GameBackward"];

			CoreConfig.Instance.speedTraffic_GameDirectionFW = (float)database[0]["speed_traffic_GameForward"];
			CoreConfig.Instance.speedSlowTraffic_GameDirectionFW = (float)database[0]["speed_slowTraffic_GameForward"];
			CoreConfig.Instance.speedTraffic_GameDirectionBW = (float)database[0]["speed_traffic_GameBackward"];
			CoreConfig.Instance.speedSlowTraffic_GameDirectionBW = (float)database[0]["speed_slowTraffic_GameBackward"];

			CoreConfig.Instance.turbosToEnable = (int)database[0]["turbos_to_enable"];

			// Player state
			CoreConfig.Instance.immuneDuration = (float)database[0]["immune_duration"];

			// Add meters to score
			CoreConfig.Instance.metersFactor = (int)database[0]["meters_factor"];

			CoreConfig.Instance.addMetersTurbo = (int)database[0]["add_meters_turbo"];
			CoreConfig.Instance.addMetersExplosion = (int)database[0]["add_meters_explosion"];
			CoreConfig.Instance.addMetersCombo = (int)database[0]["add_meters_combo"];

			// time
			CoreConfig.Instance.addTimeSaveMe = (float)database[0]["add_time_saveMe"];
			CoreConfig.Instance.addTimeCombos = (float)database[0]["add_time_combos"];
			CoreConfig.Instance.numCombosAddTime = (int)database[0]["num_combos_add_time"];
			CoreConfig.Instance.maxCombos = (int)database[0]["max_combos"];

			//slipsteam
			CoreConfig.Instance.distSlipsteam_GameDirectionFW = (float)database[0]["dist_slipsteam_GameForward"];
			CoreConfig.Instance.distSlipsteam_GameDirectionBW = (float)database[0]["dist_slipsteam_GameBackward"];
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
            return false;
		}
        return true;
	}

	/// <summary>
	/// Builds the whole spawn list first and raises OnInitializeSpawn only at the end. A missing
	/// column in any row therefore publishes nothing, unlike the readers that write CoreConfig one
	/// field at a time.
	/// </summary>
	bool readDatabaseSpawn(JsonArray database)
	{
		if (database == null) return false;
        
		try
		{
			List<SpawnObj> spawn = new List<SpawnObj>();
			
			JsonNode element = null;
			// Each recognised row becomes one SpawnObj, in row order. The constructor takes
			// priority, ignore and the flag, then the start_dist_min, start_dist_max,
			// end_dist_min, end_dist_max and dist_delta columns for GameForward, then the same
			// five for GameBackward.
			for (int e = 0; e < database.Count; e++)
			{
				element = database[e];
				// Rows with an unknown element name are skipped without an error. Only "reductive"
				// passes true for the fourth argument.
				switch (element["element"].ToString())
				{
					case "opponent":
						spawn.Add(new SpawnObj(PoolObjType.Opponent, (int)element["priority"], (int)element["ignore"], false,
							(float)element["start_dist_min_GameForward"],
							(float)element["start_dist_max_GameForward"],
							(float)element["end_dist_min_GameForward"],
							(float)element["end_dist_max_GameForward"],
							(float)element["dist_delta_GameForward"],
							(float)element["start_dist_min_GameBackward"],
							(float)element["start_dist_max_GameBackward"],
							(float)element["end_dist_min_GameBackward"],
							(float)element["end_dist_max_GameBackward"],
							(float)element["dist_delta_GameBackward"]));
						break;
						
					case "checkpoint":
						spawn.Add(new SpawnObj(PoolObjType.Checkpoint, (int)element["priority"], (int)element["ignore"], false,
							(float)element["start_dist_min_GameForward"],
							(float)element["start_dist_max_GameForward"],
							(float)element["end_dist_min_GameForward"],
							(float)element["end_dist_max_GameForward"],
							(float)element["dist_delta_GameForward"],
							(float)element["start_dist_min_GameBackward"],
							(float)element["start_dist_max_GameBackward"],
							(float)element["end_dist_min_GameBackward"],
							(float)element["end_dist_max_GameBackward"],
							(float)element["dist_delta_GameBackward"]));
						break;
						
					case "turbo":
						spawn.Add(new SpawnObj(PoolObjType.Turbo, (int)element["priority"], (int)element["ignore"], false,
							(float)element["start_dist_min_GameForward"],
							(float)element["start_dist_max_GameForward"],
							(float)element["end_dist_min_GameForward"],
							(float)element["end_dist_max_GameForward"],
							(float)element["dist_delta_GameForward"],
							(float)element["start_dist_min_GameBackward"],
							(float)element["start_dist_max_GameBackward"],
							(float)element["end_dist_min_GameBackward"],
							(float)element["end_dist_max_GameBackward"],
							(float)element["dist_delta_GameBackward"]));
						break;
						
					case "coin":
						spawn.Add(new SpawnObj(PoolObjType.Coin, (int)element["priority"], (int)element["ignore"], false,
							(float)element["start_dist_min_GameForward"],
							(float)element["start_dist_max_GameForward"],
							(float)element["end_dist_min_GameForward"],
							(float)element["end_dist_max_GameForward"],
							(float)element["dist_delta_GameForward"],
							(float)element["start_dist_min_GameBackward"],
							(float)element["start_dist_max_GameBackward"],
							(float)element["end_dist_min_GameBackward"],
							(float)element["end_dist_max_GameBackward"],
							(float)element["dist_delta_GameBackward"]));
						break;
						
					case "opponent_slow":
						spawn.Add(new SpawnObj(PoolObjType.Opponent_Slow, (int)element["priority"], (int)element["ignore"], false,
							(float)element["start_dist_min_GameForward"],
							(float)element["start_dist_max_GameForward"],
							(float)element["end_dist_min_GameForward"],
							(float)element["end_dist_max_GameForward"],
							(float)element["dist_delta_GameForward"],
							(float)element["start_dist_min_GameBackward"],
							(float)element["start_dist_max_GameBackward"],
							(float)element["end_dist_min_GameBackward"],
							(float)element["end_dist_max_GameBackward"],
							(float)element["dist_delta_GameBackward"]));
						break;
						
					case "ramp":
						spawn.Add(new SpawnObj(PoolObjType.Ramp, (int)element["priority"], (int)element["ignore"], false,
							(float)element["start_dist_min_GameForward"],
							(float)element["start_dist_max_GameForward"],
							(float)element["end_dist_min_GameForward"],
							(float)element["end_dist_max_GameForward"],
							(float)element["dist_delta_GameForward"],
							(float)element["start_dist_min_GameBackward"],
							(float)element["start_dist_max_GameBackward"],
							(float)element["end_dist_min_GameBackward"],
							(float)element["end_dist_max_GameBackward"],
							(float)element["dist_delta_GameBackward"]));
						break;
						
					case "reductive":
						spawn.Add(new SpawnObj(PoolObjType.Reductive, (int)element["priority"], (int)element["ignore"], true,
							(float)element["start_dist_min_GameForward"],
							(float)element["start_dist_max_GameForward"],
							(float)element["end_dist_min_GameForward"],
							(float)element["end_dist_max_GameForward"],
							(float)element["dist_delta_GameForward"],
							(float)element["start_dist_min_GameBackward"],
							(float)element["start_dist_max_GameBackward"],
							(float)element["end_dist_min_GameBackward"],
							(float)element["end_dist_max_GameBackward"],
							(float)element["dist_delta_GameBackward"]));
						break;
					
					default:
						break;
				}
			}
            
            // RampCoin and Boss are always added with zero distances and fixed arguments, whatever
            // rows the sheet contains.
            spawn.Add(new SpawnObj(PoolObjType.RampCoin, 0, 1, false,
						0.0f,0.0f,0.0f,0.0f,0.0f,0.0f,0.0f,0.0f,0.0f,0.0f
				));
            
            // Boss passes true for the flag, like reductive, while RampCoin passes false. Both use
            // priority 0 and ignore 1, and they always sit after every sheet row.
            spawn.Add(new SpawnObj(PoolObjType.Boss, 0, 1, true,
						0.0f,0.0f,0.0f,0.0f,0.0f,0.0f,0.0f,0.0f,0.0f,0.0f
				));
            
            // tell grid the data after all elements processed.
			EventManager.OnInitializeSpawn(spawn);
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
            return false;
		}
        return true;
	}

	/// <summary>
	/// Reads row 0 and writes sixteen values straight onto the main camera's CameraFollow
	/// component, so this sheet changes that scene object rather than CoreConfig. Values set before
	/// a missing column stay on the camera.
	/// </summary>
	bool readDatabaseCamera(JsonArray database)
	{
		if (database == null) return false;
        
		try
		{
			JsonNode element = database[0];
			// Throws NullReferenceException if there is no main camera or it has no CameraFollow
			// component. This is not caught.
			CameraFollow camera = Camera.main.GetComponent<CameraFollow>();
				
			camera.distToPlayerDefault = (float)element["dist_default"];
			camera.distToPlayerSpeedUp = (float)element["dist_speedUp"];
			camera.heightToPlayerDefault = (float)element["height_default"];
			camera.heightToPlayerSpeedUpLand = (float)element["height_speedUp_land"];
			camera.heightToPlayerSpeedUpAir = (float)element["height_speedUp_air"];
			camera.fovDefault = (float)element["fov_default"];
			camera.fovSpeedUpLand = (float)element["fov_speedUp_land"];
			camera.fovSpeedUpAir = (float)element["fov_speedUp_air"];
			camera.rotationDefault = (float)element["rotation_default"];
			camera.rotationSpeedUpLand = (float)element["rotation_speedUp_land"];
			camera.rotationSpeedUpAir = (float)element["rotation_speedUp_air"];
			camera.shakeHitMaxDisplacement = (float)element["shake_hit_dist"];
			camera.shakeHitSpeed = (float)element["shake_hit_speed"];
			camera.shakeHitDuration = (float)element["shake_hit_duration"];
			camera.shakeTurboMaxDisplacement = (float)element["shake_turbo_dist"];
			camera.shakeTurboSpeed = (float)element["shake_turbo_speed"];
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
            return false;
		}
        return true;
	}

	/// <summary>
	/// Reads lane-change timing, odds and distance ranges from row 0 and passes them as five
	/// arguments to OnInitializeOpponent. The arguments are all read before the call, so a missing
	/// column means the event is not raised.
	/// </summary>
	bool readDatabaseOpponent(JsonArray database)
	{
		if (database == null) return false;
        
		try
		{
			JsonNode element = database[0];
            
			// inform of data updates
			EventManager.OnInitializeOpponent((float)element["change_lane_time_min"],
			                                  (float)element["change_lane_time_max"],
			                                  (int)element["change_lane_odds"],
			                                  (float)element["change_lane_dist_min"],
			                                  (float)element["change_lane_dist_max"]);
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
            return false;
		}
        return true;
	}
	
	/// <summary>
	/// Builds the XP level list in row order and raises OnInitializeXPLevels once. A missing column
	/// in any row means the event is not raised at all.
	/// </summary>
	bool readDatabaseLevelsXP(JsonArray database)
	{
		if (database == null) return false;
        
		try
		{
			List<XPLevel> levels = new List<XPLevel>();
			
			JsonNode element = null;
			for (int e = 0; e < database.Count; e++)
			{
				element = database[e];
				// The order of the list follows the row order. Rows with an unknown reward type
				// are dropped, which shifts every later level's index down by one.
				switch (element["reward_type"].ToString())
				{
					// A "none" row uses the parameterless constructor and reads neither
					// xp_required nor reward_info, so those cells may be absent. Example: rows
					// none, coins, bonus and player give three levels, with the player reward at
					// index 2.
					case "none":
						levels.Add(new XPLevel());
						break;
						
					case "coins":
						levels.Add(new XPLevel((float)element["xp_required"], XPLevel.Reward.Type.Coins, (int)element["reward_info"]));
						break;
						
					case "player":
						levels.Add(new XPLevel((float)element["xp_required"], XPLevel.Reward.Type.Player, (int)element["reward_info"]));
						break;
						
					default:
						break;
				}
			}
			
			// inform of data updates
			EventManager.OnInitializeXPLevels(levels);
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
            return false;
		}
        return true;
	}

	/// <summary>
	/// Copies boss event settings from row 0 into CoreConfig.Instance.boss. Priority, near and
	/// event distances, and the coin and time rewards are cast to int; odds, durations and speed
	/// changes are cast to float.
	/// </summary>
	bool readDatabaseGameplayEvents(JsonArray database)
	{
		if (database == null) return false;
        
		try
		{
			CoreConfig.Instance.boss.BossPriority = (int)database[0]["boss_priority"];
			CoreConfig.Instance.boss.BossOdds = (float)database[0]["boss_odds"];
			CoreConfig.Instance.boss.BossOddsDec = (float)database[0]["boss_odds_dec"];
			CoreConfig.Instance.boss.BossNearDistMin = (int)database[0]["boss_near_dist_min"];
			CoreConfig.Instance.boss.BossNearDistMax = (int)database[0]["boss_near_dist_max"];
			CoreConfig.Instance.boss.BossDistToEventMin = (int)database[0]["boss_dist_to_event_min"];
			CoreConfig.Instance.boss.BossDistToEventMax = (int)database[0]["boss_dist_to_event_max"];
			CoreConfig.Instance.boss.BossDuration = (float)database[0]["boss_duration"];
			CoreConfig.Instance.boss.BossCoinsReward = (int)database[0]["boss_coins_reward"];
            CoreConfig.Instance.boss.BossTimeReward = (int)database[0]["boss_time_reward"];
			CoreConfig.Instance.boss.BossDistToPlayer = (float)database[0]["boss_dist_to_player"];
            // Values of 0.3 or lower are ignored, and whatever value was already configured is
            // kept.
            if ((float)database[0]["boss_approaching_speed_dec"] > 0.3f)
			    CoreConfig.Instance.boss.BossApproachingSpeedDec = (float)database[0]["boss_approaching_speed_dec"];
			// The reductor odds and reductive speed settings come last, so a missing column
			// anywhere above leaves them unchanged.
			CoreConfig.Instance.boss.BossChangeReductorOddsMin = (float)database[0]["boss_reductor_odds_min"];
			CoreConfig.Instance.boss.BossChangeReductorOddsMax = (float)database[0]["boss_reductor_odds_max"];
			CoreConfig.Instance.boss.BossReductiveSpeedInc = (float)database[0]["boss_reductive_inc"];
			CoreConfig.Instance.boss.BossReductiveSpeedDec = (float)database[0]["boss_reductive_dec"];
			CoreConfig.Instance.boss.BossReductiveDuration = (float)database[0]["boss_reductive_duration"];
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
            return false;
		}
        return true;
	}
    #endregion
}
