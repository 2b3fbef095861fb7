/*
 * Serves as the game's central message hub: every event is a static EventHandler, and its raiser
 * wraps the values in a dedicated args class and passes them through one shared helper.
 * Subscribers attach and detach directly on the static events, as BossEventController does in
 * OnEnable and OnDisable. The args classes are read-only after construction except
 * AskForFreeBlockEventArgs.Obj, which lets a handler answer a request through the args that
 * OnAskForFreeBlock returns. Program relies on this layout, finding the events and their raisers
 * by reflection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's event hub: each event has an On… method that raises it (sender null) and returns
/// nothing, but OnAskForFreeBlock, which returns its args filled by the handler.
/// </summary>
public static class EventManager
{
	/// <summary>
	/// Program's PrintEvents attaches to every event here through GetEvents, and RaiseEvent looks
	/// for On plus the event name, so an event and its raiser must keep matching names and public
	/// static access.
	/// </summary>
	public static event EventHandler<StartRaceEventArgs> StartRace;
	public static event EventHandler<EventArgs> EndRace;
	public static event EventHandler<EventArgs> ChangeTheme;
	public static event EventHandler<AskForFreeBlockEventArgs> AskForFreeBlock;
	public static event EventHandler<PlaceBlockEventArgs> PlaceBlock;
	public static event EventHandler<ReleaseBlockEventArgs> ReleaseBlock;
	public static event EventHandler<EventArgs> SpawnItem;
	public static event EventHandler<EventArgs> RaceTimeOut;
	public static event EventHandler<EventArgs> AbortRaceTimeOut;
	public static event EventHandler<EventArgs> SaveMe;
	public static event EventHandler<TakeReductiveEventArgs> TakeReductive;
	public static event EventHandler<ConvertReductiveEventArgs> ConvertReductive;
	public static event EventHandler<SpawnBossEventArgs> SpawnBoss;
	public static event EventHandler<StartGameEventArgs> StartGame;
	public static event EventHandler<EventArgs> DoubleScoreCoins;
	public static event EventHandler<EventArgs> StartTutorial;
	public static event EventHandler<PlayerInputKeyEventArgs> PlayerInputKey;
	public static event EventHandler<SelectionInputKeyEventArgs> SelectionInputKey;
	public static event EventHandler<EventArgs> ClickToPlay;
	public static event EventHandler<LoadingEventArgs> Loading;
	public static event EventHandler<InitializeSpawnEventArgs> InitializeSpawn;
	public static event EventHandler<InitializeOpponentEventArgs> InitializeOpponent;
	public static event EventHandler<InitializeXPLevelsEventArgs> InitializeXPLevels;
	public static event EventHandler<EventArgs> SaveCoins;
	public static event EventHandler<TakeCoinEventArgs> TakeCoin;
	public static event EventHandler<EventArgs> CheckpointCrossing;
	public static event EventHandler<EventArgs> JumpRamp;
	public static event EventHandler<FocusPlayerEventArgs> FocusPlayer;
	public static event EventHandler<SelectToPlayEventArgs> SelectToPlay;
	public static event EventHandler<PauseEventArgs> Pause;
	public static event EventHandler<EventArgs> Resume;
	public static event EventHandler<StartTutorialStepEventArgs> StartTutorialStep;
	public static event EventHandler<StartTutorialStateEventArgs> StartTutorialState;
	public static event EventHandler<TutorialCowntDownEventArgs> TutorialCowntDown;
	public static event EventHandler<EventArgs> EndTutorial;

	/// <summary>
	/// The handler arrives as a parameter, so the subscriber list is the one read when the On
	/// method ran; a handler that subscribes or unsubscribes during the call does not change this
	/// raise. With no subscribers, the args are still built and returned unchanged.
	/// </summary>
	private static T raise<T>(EventHandler<T> handler, T e)
	{
		if (handler != null)
		{
			handler(null, e);
		}
		// Returning e lets OnAskForFreeBlock hand back the Obj a handler set; the other raisers
		// ignore it.
		return e;
	}

	public static void OnStartRace()
	{
		raise(StartRace, new StartRaceEventArgs());
	}

	/// <summary>
	/// Events without data pass the shared EventArgs.Empty, which has no properties for Program to
	/// print.
	/// </summary>
	public static void OnEndRace()
	{
		raise(EndRace, EventArgs.Empty);
	}

	public static void OnChangeTheme()
	{
		raise(ChangeTheme, EventArgs.Empty);
	}

	/// <summary>
	/// If no handler answers, Obj in the returned args stays null.
	/// </summary>
	public static AskForFreeBlockEventArgs OnAskForFreeBlock(ThemeId themeID, int trackID)
	{
		return raise(AskForFreeBlock, new AskForFreeBlockEventArgs(themeID, trackID));
	}

	public static void OnPlaceBlock(Block block)
	{
		raise(PlaceBlock, new PlaceBlockEventArgs(block));
	}

	public static void OnReleaseBlock(Block block)
	{
		raise(ReleaseBlock, new ReleaseBlockEventArgs(block));
	}

	public static void OnSpawnItem()
	{
		raise(SpawnItem, EventArgs.Empty);
	}

	public static void OnRaceTimeOut()
	{
		raise(RaceTimeOut, EventArgs.Empty);
	}

	public static void OnAbortRaceTimeOut()
	{
		raise(AbortRaceTimeOut, EventArgs.Empty);
	}

	public static void OnSaveMe()
	{
		raise(SaveMe, EventArgs.Empty);
	}

	/// <summary>
	/// itemId is a plain int; Program's event command fills it with a transform's instance id when
	/// given an object's name.
	/// </summary>
	public static void OnTakeReductive(int itemId)
	{
		raise(TakeReductive, new TakeReductiveEventArgs(itemId));
	}

	public static void OnConvertReductive(int itemId, bool goodBehaviour)
	{
		raise(ConvertReductive, new ConvertReductiveEventArgs(itemId, goodBehaviour));
	}

	/// <summary>
	/// Raised by BossEventController when its event begins, with the boss object set on it in the
	/// scene.
	/// </summary>
	public static void OnSpawnBoss(GameObject boss)
	{
		raise(SpawnBoss, new SpawnBossEventArgs(boss));
	}

	/// <summary>
	/// BossEventController reads the boss data from these args to set up its event; Program builds
	/// them from CoreConfig.Instance.boss.
	/// </summary>
	public static void OnStartGame(GameplayEventsData gameplayEventsData)
	{
		raise(StartGame, new StartGameEventArgs(gameplayEventsData));
	}

	public static void OnDoubleScoreCoins()
	{
		raise(DoubleScoreCoins, EventArgs.Empty);
	}

	public static void OnStartTutorial()
	{
		raise(StartTutorial, EventArgs.Empty);
	}

	public static void OnPlayerInputKey(InputAction inputAction)
	{
		raise(PlayerInputKey, new PlayerInputKeyEventArgs(inputAction));
	}

	public static void OnSelectionInputKey(InputAction inputAction)
	{
		raise(SelectionInputKey, new SelectionInputKeyEventArgs(inputAction));
	}

	public static void OnClickToPlay()
	{
		raise(ClickToPlay, EventArgs.Empty);
	}

	/// <summary>
	/// step is this call's share of the loading; Program sums the steps and treats a total above
	/// 0.999 as done.
	/// </summary>
	public static void OnLoading(float step)
	{
		raise(Loading, new LoadingEventArgs(step));
	}

	public static void OnInitializeSpawn(List<SpawnObj> spawn)
	{
		raise(InitializeSpawn, new InitializeSpawnEventArgs(spawn));
	}

	/// <summary>
	/// ChangeLaneOdds is an int between float parameters and all five are positional, e.g. (1, 3,
	/// 50, 10, 20) gives times 1 to 3, odds 50 and distances 10 to 20.
	/// </summary>
	public static void OnInitializeOpponent(float changeLaneTimeMin, float changeLaneTimeMax, int changeLaneOdds, float changeLaneDistMin, float changeLaneDistMax)
	{
		raise(InitializeOpponent, new InitializeOpponentEventArgs(changeLaneTimeMin, changeLaneTimeMax, changeLaneOdds, changeLaneDistMin, changeLaneDistMax));
	}

	public static void OnInitializeXPLevels(List<XPLevel> levels)
	{
		raise(InitializeXPLevels, new InitializeXPLevelsEventArgs(levels));
	}

	public static void OnSaveCoins()
	{
		raise(SaveCoins, EventArgs.Empty);
	}

	public static void OnTakeCoin(GameObject coin)
	{
		raise(TakeCoin, new TakeCoinEventArgs(coin));
	}

	public static void OnCheckpointCrossing()
	{
		raise(CheckpointCrossing, EventArgs.Empty);
	}

	public static void OnJumpRamp()
	{
		raise(JumpRamp, EventArgs.Empty);
	}

	public static void OnFocusPlayer(int playerInd)
	{
		raise(FocusPlayer, new FocusPlayerEventArgs(playerInd));
	}

	/// <summary>
	/// Both parameters are ints, so swapping player index and delay would still compile.
	/// </summary>
	public static void OnSelectToPlay(int playerInd, int delay)
	{
		raise(SelectToPlay, new SelectToPlayEventArgs(playerInd, delay));
	}

	public static void OnPause(bool fromTutorial)
	{
		raise(Pause, new PauseEventArgs(fromTutorial));
	}

	public static void OnResume()
	{
		raise(Resume, EventArgs.Empty);
	}

	public static void OnStartTutorialStep(Tutorial.TutorialStep step)
	{
		raise(StartTutorialStep, new StartTutorialStepEventArgs(step));
	}

	public static void OnStartTutorialState(Tutorial.TutorialState state)
	{
		raise(StartTutorialState, new StartTutorialStateEventArgs(state));
	}

	public static void OnTutorialCowntDown(float duration)
	{
		raise(TutorialCowntDown, new TutorialCowntDownEventArgs(duration));
	}

	public static void OnEndTutorial()
	{
		raise(EndTutorial, EventArgs.Empty);
	}
}

/// <summary>
/// Carries no data but is a distinct type, so StartRace handlers receive StartRaceEventArgs rather
/// than plain EventArgs.
/// </summary>
public class StartRaceEventArgs : EventArgs
{
}

public class AskForFreeBlockEventArgs : EventArgs
{
	/// <summary>
	/// Theme and track are fixed at construction; only Obj can be set afterwards.
	/// </summary>
	public AskForFreeBlockEventArgs(ThemeId themeID, int trackID)
	{
		ThemeID = themeID;
		TrackID = trackID;
	}

	public ThemeId ThemeID { get; private set; }
	public int TrackID { get; private set; }
	/// <summary>The free block, filled in by the handler.</summary>
	public Block Obj { get; set; }
}

public class PlaceBlockEventArgs : EventArgs
{
	public PlaceBlockEventArgs(Block block)
	{
		Block = block;
	}

	/// <summary>
	/// Private setters make each args object read-only to handlers; only the raiser sets the
	/// values, through the constructor.
	/// </summary>
	public Block Block { get; private set; }
}

public class ReleaseBlockEventArgs : EventArgs
{
	public ReleaseBlockEventArgs(Block block)
	{
		Block = block;
	}

	public Block Block { get; private set; }
}

public class TakeReductiveEventArgs : EventArgs
{
	public TakeReductiveEventArgs(int itemId)
	{
		ItemId = itemId;
	}

	public int ItemId { get; private set; }
}

public class ConvertReductiveEventArgs : EventArgs
{
	public ConvertReductiveEventArgs(int itemId, bool goodBehaviour)
	{
		ItemId = itemId;
		GoodBehaviour = goodBehaviour;
	}

	public int ItemId { get; private set; }
	public bool GoodBehaviour { get; private set; }
}

public class SpawnBossEventArgs : EventArgs
{
	public SpawnBossEventArgs(GameObject boss)
	{
		Boss = boss;
	}

	public GameObject Boss { get; private set; }
}

public class StartGameEventArgs : EventArgs
{
	public StartGameEventArgs(GameplayEventsData gameplayEventsData)
	{
		GameplayEventsData = gameplayEventsData;
	}

	public GameplayEventsData GameplayEventsData { get; private set; }
}

public class PlayerInputKeyEventArgs : EventArgs
{
	public PlayerInputKeyEventArgs(InputAction inputAction)
	{
		InputAction = inputAction;
	}

	public InputAction InputAction { get; private set; }
}

public class SelectionInputKeyEventArgs : EventArgs
{
	public SelectionInputKeyEventArgs(InputAction inputAction)
	{
		InputAction = inputAction;
	}

	public InputAction InputAction { get; private set; }
}

public class LoadingEventArgs : EventArgs
{
	/// <summary>
	/// Step is stored as given, with no range check, so nothing here stops steps from summing past
	/// 1.
	/// </summary>
	public LoadingEventArgs(float step)
	{
		Step = step;
	}

	/// <summary>The share of the loading done by this step.</summary>
	public float Step { get; private set; }
}

public class InitializeSpawnEventArgs : EventArgs
{
	public InitializeSpawnEventArgs(List<SpawnObj> spawn)
	{
		Spawn = spawn;
	}

	/// <summary>
	/// The list is held by reference, not copied, so a handler sees later changes made by whoever
	/// raised the event.
	/// </summary>
	public List<SpawnObj> Spawn { get; private set; }
}

public class InitializeOpponentEventArgs : EventArgs
{
	public InitializeOpponentEventArgs(float changeLaneTimeMin, float changeLaneTimeMax, int changeLaneOdds, float changeLaneDistMin, float changeLaneDistMax)
	{
		ChangeLaneTimeMin = changeLaneTimeMin;
		ChangeLaneTimeMax = changeLaneTimeMax;
		ChangeLaneOdds = changeLaneOdds;
		ChangeLaneDistMin = changeLaneDistMin;
		ChangeLaneDistMax = changeLaneDistMax;
	}
	/// <summary>
	/// The min and max pairs are stored as given; nothing here checks that a min is not above its
	/// max.
	/// </summary>
	public float ChangeLaneTimeMin { get; private set; }
	public float ChangeLaneTimeMax { get; private set; }
	public int ChangeLaneOdds { get; private set; }
	public float ChangeLaneDistMin { get; private set; }
	public float ChangeLaneDistMax { get; private set; }
}

public class InitializeXPLevelsEventArgs : EventArgs
{
	public InitializeXPLevelsEventArgs(List<XPLevel> levels)
	{
		Levels = levels;
	}

	/// <summary>
	/// Like Spawn, this is the caller's list itself, and Program's Describe prints only its count.
	/// </summary>
	public List<XPLevel> Levels { get; private set; }
}

public class TakeCoinEventArgs : EventArgs
{
	public TakeCoinEventArgs(GameObject coin)
	{
		Coin = coin;
	}

	public GameObject Coin { get; private set; }
}

public class FocusPlayerEventArgs : EventArgs
{
	public FocusPlayerEventArgs(int playerInd)
	{
		PlayerInd = playerInd;
	}

	public int PlayerInd { get; private set; }
}

public class SelectToPlayEventArgs : EventArgs
{
	public SelectToPlayEventArgs(int playerInd, int delay)
	{
		PlayerInd = playerInd;
		Delay = delay;
	}

	public int PlayerInd { get; private set; }
	public int Delay { get; private set; }
}

public class PauseEventArgs : EventArgs
{
	public PauseEventArgs(bool fromTutorial)
	{
		FromTutorial = fromTutorial;
	}

	public bool FromTutorial { get; private set; }
}

public class StartTutorialStepEventArgs : EventArgs
{
	public StartTutorialStepEventArgs(Tutorial.TutorialStep step)
	{
		Step = step;
	}

	public Tutorial.TutorialStep Step { get; private set; }
}

public class StartTutorialStateEventArgs : EventArgs
{
	public StartTutorialStateEventArgs(Tutorial.TutorialState state)
	{
		State = state;
	}

	public Tutorial.TutorialState State { get; private set; }
}

public class TutorialCowntDownEventArgs : EventArgs
{
	public TutorialCowntDownEventArgs(float duration)
	{
		Duration = duration;
	}

	public float Duration { get; private set; }
}
