/*
 * Holds the game's tuning as serializable nested classes grouped under inspector headers, so each
 * player, upgrade and boss setting can be edited per field. Every nested object is created along
 * with its owner, so code such as Program can fill players and boss values without null checks.
 * The only behaviour is Awake, which stores the component in the static Instance. Program's
 * RaiseEvent reads Instance.boss when it builds a StartGame event, so an active CoreConfig must
 * have awoken before that command is used.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's tuning, as set in the inspector and then overwritten from the spreadsheet by
/// GoogleDatabase. Registers itself as Instance on Awake.
/// </summary>
public class CoreConfig : MonoBehaviour
{
	/// <summary>
	/// Set by the most recent CoreConfig to run Awake and never cleared; it stays null until one
	/// has.
	/// </summary>
	public static CoreConfig Instance;

	[System.Serializable]
	public class UpgradeLevels
	{
		public int startLevel;
		public int upgradeableLevels;
	}

	[System.Serializable]
	public class SpeedData
	{
		public float speedPlayer_GameDirectionFW;
		public float speedPlayer_GameDirectionBW;
		public float speedPlayer_GameDirectionST;
		public float speedPlayer_GameShots;
		public float speedPlayerMax;
		/// <summary>
		/// Speed, turbo, combo and hit each carry their own UpgradeLevels instance, so changing one
		/// player's turbo levels leaves the others untouched.
		/// </summary>
		public UpgradeLevels upgrade = new UpgradeLevels();
	}

	[System.Serializable]
	public class TurboData
	{
		public float turboSpeedInc;
		public float turboDuration;
		public UpgradeLevels upgrade = new UpgradeLevels();
	}

	[System.Serializable]
	public class ComboData
	{
		public float comboSpeedInc;
		public float comboDuration;
		public UpgradeLevels upgrade = new UpgradeLevels();
	}

	[System.Serializable]
	public class HitData
	{
		public float hitSpeedDec;
		public float hitDuration;
		public UpgradeLevels upgrade = new UpgradeLevels();
	}

	[System.Serializable]
	public class PlayerData
	{
		/// <summary>
		/// One PlayerData is one list entry per player; Program adds two, each with its own
		/// selection object and starting position.
		/// </summary>
		public SpeedData speed = new SpeedData();
		public TurboData turbo = new TurboData();
		public ComboData combo = new ComboData();
		public HitData hit = new HitData();
		public GameObject playerSelection;
		public Vector3 iniSelectionPosition;
	}

	[System.Serializable]
	public class SpeedUpgrade
	{
		public float levelDeltaSpeed;
		public float levelDeltaSpeedMax;
	}

	[System.Serializable]
	public class Upgrade
	{
		public float levelDeltaSpeed;
		public float levelDeltaDuration;
	}

	/// <summary>
	/// BossEventController copies the four distance fields and BossDuration into GameplayEventArgs
	/// when StartGame is raised, so the distances stay whole numbers.
	/// </summary>
	[System.Serializable]
	public class BossData
	{
		public int BossPriority;
		public float BossOdds;
		public float BossOddsDec;
		public int BossNearDistMin;
		public int BossNearDistMax;
		public int BossDistToEventMin;
		public int BossDistToEventMax;
		public float BossDuration;
		public int BossCoinsReward;
		public int BossTimeReward;
		public float BossDistToPlayer;
		public float BossApproachingSpeedDec;
		public float BossChangeReductorOddsMin;
		public float BossChangeReductorOddsMax;
		public float BossReductiveSpeedInc;
		public float BossReductiveSpeedDec;
		public float BossReductiveDuration;
	}

	[Header("Game")]
	public GameModules gameModules;
	public GameDirection gameDirection;
	public GameEnvironment gameEnvironment;

	[Header("Players")]
	public List<PlayerData> players = new List<PlayerData>();
	public SpeedUpgrade speedUpgrade = new SpeedUpgrade();
	public Upgrade turboUpgrade = new Upgrade();
	public Upgrade comboUpgrade = new Upgrade();
	public Upgrade hitUpgrade = new Upgrade();

	[Header("Checkpoints")]
	public List<float> checkpointTimes_ShotsOn = new List<float>();
	public List<float> checkpointTimes_ShotsOff = new List<float>();

	[Header("Player and opponent")]
	public float accelPlayerFw;
	public float accelPlayerBw;
	public float accelOpponentFw_GameDirectionFW;
	public float accelOpponentBw_GameDirectionFW;
	public float accelOpponentFw_GameDirectionBW;
	public float accelOpponentBw_GameDirectionBW;
	public float superAccelOpponentFw_GameDirectionBW;
	public float speedTraffic_GameDirectionFW;
	public float speedSlowTraffic_GameDirectionFW;
	public float speedTraffic_GameDirectionBW;
	public float speedSlowTraffic_GameDirectionBW;
	public int turbosToEnable;
	public float immuneDuration;

	[Header("Score and time")]
	public int metersFactor;
	public int addMetersTurbo;
	public int addMetersExplosion;
	public int addMetersCombo;
	public float addTimeSaveMe;
	public float addTimeCombos;
	public int numCombosAddTime;
	public int maxCombos;

	[Header("Slipstream")]
	public float distSlipsteam_GameDirectionFW;
	public float distSlipsteam_GameDirectionBW;

	[Header("Gameplay events")]
	public BossData boss = new BossData();

	private void Awake()
	{
		Instance = this;
	}
}
