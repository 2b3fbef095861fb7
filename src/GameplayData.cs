/*
 * Holds the race's shared state as static fields that any script reads and writes directly,
 * without an instance. GameplayEventsData wraps the boss settings used by an event. The Offgame,
 * Playing, Pause and Dead properties are all derived from GameplayState alone, so setting that one
 * field changes all four answers at once.
 */
using UnityEngine;
public sealed class GameplayEventsData
{
	public CoreConfig.BossData boss;

	/// <summary>
	/// Stores the passed boss data in boss as given; no null check is made.
	/// </summary>
	public GameplayEventsData(CoreConfig.BossData bossData)
	{
		boss = bossData;
	}
}
public sealed class GameplayData
{
	public static GameCategory PlayersCategory;

	public static GameDirection GameDirection;

	public static GameStaticType GameStaticType;

	public static GameShots Shots;

	public static Player Player;

	public static int PlayerInd;

	public static Gameplay.State GameplayState;

	public static int Coins;

	public static int TotalMeters;

	public static int DistanceMeters;

	/// <summary>
	/// Compared against the event thresholds in GameplayEventController to decide when an event
	/// comes near and when it begins.
	/// </summary>
	public static int RealMeters;

	public static int ExplosionsMeters;

	public static int ComboMeters;

	public static int TurboMeters;

	/// <summary>
	/// Clock for event prepare and run timing in GameplayEventController, so those timers follow
	/// race time rather than wall time.
	/// </summary>
	public static float RaceTime;

	public static float TutorialTime;

	public static int TurboAmount;

	public static int TurboMax;

	public static bool IsImmuneEnabled;

	public static float ImmuneDuration;

	public static bool IsTurboEnabled;

	public static bool IsTurboEnding;

	public static float TurboSpeedInc;

	public static float TurboDuration;

	public static float CheckpointTime;

	public static float CheckpointIni;

	public static float CheckpointEnd;

	public static float AccelPlayerFw;

	public static float AccelPlayerBw;

	public static float AccelOpponentFw;

	public static float AccelOpponentBw;

	public static float SuperAccelOpponentFw;

	public static float SpeedNormalPlayer;

	public static float SpeedMaxPlayer;

	public static float SpeedIniTraffic;

	public static float SpeedIniSlowTraffic;

	public static int ComboAmount;

	public static float ComboSpeedInc;

	public static float ComboDuration;

	public static float HitSpeedDec;

	public static float HitDuration;

	public static ThemeId ThemeIni;

	public static float ThemeChangeTimeMin;

	public static float ThemeChangeTimeMax;

	public static int AddMetersTurbo;

	public static float AddTimeSaveMe;

	public static float AddTimeCombos;

	public static int NumCombosAddTime;

	public static int SaveMeCount;

	public static int AddMetersExplosion;

	public static int AddMetersCombo;

	public static bool TutorialActive;

	/// <summary>
	/// Starts at None so no step is assumed until Tutorial writes the current step here.
	/// </summary>
	public static Tutorial.TutorialStep TutorialStep = Tutorial.TutorialStep.None;

	public static float DeadCounter;

	public static float DistSlipsteam;

	public static int MaxCombos;

	public static float EventDuration;

	public static int DistToBeginEvent;

	public static float EventTimeLeft;

	/// <summary>
	/// Refreshed each frame only while an event is preparing, so it holds its last value at other
	/// times.
	/// </summary>
	public static float EventPrepareTimeLeft;

	public static float BossDistanceToPlayer;

	public static float BossLoseDistance;

	public static GameplayEventsData events;

    public static bool Offgame
    {
        get { return GameplayState == Gameplay.State.Offgame; }
    }
    /// <summary>
    /// True in every state except Offgame, so Pause and Dead also count as playing; callers such as
    /// ItemKinematics check Pause separately.
    /// </summary>
    public static bool Playing
    {
        get { return GameplayState != Gameplay.State.Offgame; }
    }
    public static bool Pause
    {
        get { return GameplayState == Gameplay.State.Pause; }
    }
    public static bool Dead
    {
        get { return GameplayState == Gameplay.State.Dead; }
    }
}
