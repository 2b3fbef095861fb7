/*
 * Runs the five-step first-play tutorial: Left, Right, SlipStream1, SlipStream2 and Turbo. Each
 * step starts in BlockInput; while racing, Update raycasts ahead for an opponent and, on a hit,
 * pauses the game in a waiting state until the matching lane input arrives, which resumes play and
 * advances a step at end of frame. The Turbo step instead waits for turbo, then runs a five-second
 * free phase with a two-second countdown before the tutorial ends and its completion is saved.
 */
using System.Collections;
using UnityEngine;

public class Tutorial : MonoBehaviour

{
	public enum TutorialStep
	{
		None = -1,
		Left,
		Right,
		SlipStream1,
		SlipStream2,
		Turbo
	}

	public enum TutorialState
	{
		None = -1,
		BlockInput,
		WaitInputLeft,
		WaitInputRight,
		WaitInputLeftOrRight,
		FreeInput
	}

	/// <summary>
	/// Ray lengths for opponent detection: swap distances serve the Left and Right steps,
	/// slipstream distances the later ones, and FirstSecondPlayer values apply when PlayerInd is 0
	/// or 1.
	/// </summary>
	[Header("Game Direction Forward")]
	public float dist_SwapSteps_FirstSecondPlayer_GameDirectionFW = 27f;

	public float dist_SwapSteps_OtherPlayer_GameDirectionFW = 32f;

	public float dist_SlipSteamSteps_FirstSecondPlayer_GameDirectionFW = 15f;

	public float dist_SlipSteamSteps_OtherPlayer_GameDirectionFW = 20f;

	[Header("Game Direction Backward")]
	[Space(20f)]
	public float dist_SwapSteps_FirstSecondPlayer_GameDirectionBW = 37f;

	public float dist_SwapSteps_OtherPlayer_GameDirectionBW = 42f;

	public float dist_SlipSteamSteps_FirstSecondPlayer_GameDirectionBW = 27f;

	public float dist_SlipSteamSteps_OtherPlayer_GameDirectionBW = 32f;

	[Space(20f)]
	[Header("Game Direction Static")]
	public float dist_SwapSteps_FirstSecondPlayer_GameDirectionST = 32f;

	public float dist_SwapSteps_OtherPlayer_GameDirectionST = 37f;

	public float dist_SlipSteamSteps_FirstSecondPlayer_GameDirectionST = 23f;

	public float dist_SlipSteamSteps_OtherPlayer_GameDirectionST = 27f;

	/// <summary>
	/// Chosen in Start from the configured game direction; they stay 0 if it matches none of the
	/// three.
	/// </summary>
	private float distFarStop_PlayerSlow;

	private float distFarStop_PlayerFast;

	private float distNearStop_PlayerSlow;

	private float distNearStop_PlayerFast;

	private Vector3 fw = Vector3.forward;

	private TutorialStep step = TutorialStep.None;

	private TutorialState state = TutorialState.None;

	private LayerMask opponentLayer;

	/// <summary>
	/// Instance id of the last opponent collider that stopped the player, so the same collider
	/// cannot trigger the very next stop.
	/// </summary>
	private int lastOpponentID;

	private float endingDuration = 5f;

	private float endingCountDownDuration = 2f;

	private float startEndingT;

	/// <summary>
	/// Ensures the countdown event is raised only once.
	/// </summary>
	private bool countDown;

	private BoxCollider playerCol;

	private void OnEnable()
	{
		// Holds the layer index, not a mask; the raycast shifts it into a bit mask.
		opponentLayer = LayerMask.NameToLayer("Opponent");

		addListeners();
	}

	private void Start()
	{
		// Start runs before the first Update, so the ray lengths are ready before any step is
		// checked.
		if (CoreConfig.Instance.gameDirection == GameDirection.Forward)
		{
			distFarStop_PlayerSlow = dist_SwapSteps_FirstSecondPlayer_GameDirectionFW;
			distFarStop_PlayerFast = dist_SwapSteps_OtherPlayer_GameDirectionFW;
			distNearStop_PlayerSlow = dist_SlipSteamSteps_FirstSecondPlayer_GameDirectionFW;
			distNearStop_PlayerFast = dist_SlipSteamSteps_OtherPlayer_GameDirectionFW;
		}
		else if (CoreConfig.Instance.gameDirection == GameDirection.Backward)
		{
			distFarStop_PlayerSlow = dist_SwapSteps_FirstSecondPlayer_GameDirectionBW;
			distFarStop_PlayerFast = dist_SwapSteps_OtherPlayer_GameDirectionBW;
			distNearStop_PlayerSlow = dist_SlipSteamSteps_FirstSecondPlayer_GameDirectionBW;
			distNearStop_PlayerFast = dist_SlipSteamSteps_OtherPlayer_GameDirectionBW;
		}
		else if (CoreConfig.Instance.gameDirection == GameDirection.Static)
		{
			distFarStop_PlayerSlow = dist_SwapSteps_FirstSecondPlayer_GameDirectionST;
			distFarStop_PlayerFast = dist_SwapSteps_OtherPlayer_GameDirectionST;
			distNearStop_PlayerSlow = dist_SlipSteamSteps_FirstSecondPlayer_GameDirectionST;
			distNearStop_PlayerFast = dist_SlipSteamSteps_OtherPlayer_GameDirectionST;
		}
	}

	private void OnDisable()
	{

		removeListeners();
	}

	private void addListeners()
	{

		EventManager.StartTutorial += startTutorialHandler;

		EventManager.PlayerInputKey += playerInputKeyHandler;
	}

	private void removeListeners()
	{

		EventManager.StartTutorial -= startTutorialHandler;

		EventManager.PlayerInputKey -= playerInputKeyHandler;
	}

	private void startTutorialHandler(object sender, System.EventArgs e)
	{

		startTutorial();
	}

	private void playerInputKeyHandler(object sender, PlayerInputKeyEventArgs e)
	{
		// && binds tighter than ||, so each clause pairs a waiting state with its accepted keys;
		// in any other state input is ignored.
		if (state == TutorialState.WaitInputLeft && e.InputAction == InputAction.Left || (state == TutorialState.WaitInputRight && e.InputAction == InputAction.Right) || (state == TutorialState.WaitInputLeftOrRight && (e.InputAction == InputAction.Right || e.InputAction == InputAction.Left)))
		{
			// Lifts the pause set when the waiting state began.
			EventManager.OnResume();

			StartCoroutine(setNextStep());
		}
	}

	private void startTutorial()
	{
		GameplayData.TutorialActive = true;
		
		setStepLeft();

		// reachedOpponent needs this collider to place the ray ahead of the player.
		playerCol = GameplayData.Player.transform.GetComponent<BoxCollider>();
	}

	private void endTutorial()
	{
		GameplayData.TutorialActive = false;

		GameplayData.TutorialStep = TutorialStep.None;

        // Completion is saved and written to disk before the end event is raised.
        Database.SaveTutorialDone(true);

        Database.SaveToDisk();

        step = TutorialStep.None;

		state = TutorialState.None;

        EventManager.OnEndTutorial();
    }

	private bool reachedOpponent()
	{
		float rayLength = 0f;
		if (step == TutorialStep.Left || step == TutorialStep.Right)
		{
			// Example: forward direction, Left step and PlayerInd 2 give the default 32.
			rayLength = ((GameplayData.PlayerInd == 0 || GameplayData.PlayerInd == 1) ? distFarStop_PlayerSlow : distFarStop_PlayerFast);
		}
		else if (step == TutorialStep.SlipStream1 || step == TutorialStep.SlipStream2)
		{
			rayLength = ((GameplayData.PlayerInd == 0 || GameplayData.PlayerInd == 1) ? distNearStop_PlayerSlow : distNearStop_PlayerFast);
		}
		else
		{
			rayLength = ((GameplayData.PlayerInd == 0 || GameplayData.PlayerInd == 1) ? distNearStop_PlayerSlow : distNearStop_PlayerFast);
		}

        RaycastHit hitInfo;
        // Origin sits ahead of the player by the collider's z center plus twice its z size, half a
        // unit up; a center of 0.5 and size 2 put it 4.5 ahead.
        Vector3 origin = GameplayData.Player.transform.position + fw * (playerCol.center.z + playerCol.size.z * 2f) + Vector3.up * 0.5f;
        // Only Opponent-layer colliders count, and a repeat hit on the last stopping collider is
        // ignored.
        if (Physics.Raycast(origin, fw, out hitInfo, rayLength, 1 << opponentLayer) && hitInfo.collider.GetInstanceID()!=lastOpponentID)
        {
            lastOpponentID = hitInfo.collider.GetInstanceID();
            return true;
        }
        return false;
	}

	private void Update()
	{
		// Steps only advance while the race is in the Racing state.
		if (GameplayData.GameplayState == Gameplay.State.Racing && GameplayData.TutorialActive)
		{
			updateTutorial();
		}
	}

	private void updateTutorial()
	{
		if (step == TutorialStep.Left)
		{
			updateStepLeft();
		}
		else if (step == TutorialStep.Right)
		{
			updateStepRight();
		}
		else if (step == TutorialStep.SlipStream1)
		{
			updateStepSlipStream1();
		}
		else if (step == TutorialStep.SlipStream2)
		{
			updateStepSlipStream2();
		}
		else if (step == TutorialStep.Turbo)
		{
			updateTurbo();
		}
	}

	private void updateStepLeft()
	{
		if (state == TutorialState.BlockInput && reachedOpponent())
		{
			// The game stays paused in this state until playerInputKeyHandler sees a left input.
			state = TutorialState.WaitInputLeft;

			EventManager.OnStartTutorialState(state);

			EventManager.OnPause(true);
		}
	}

	private void updateStepRight()
	{
		if (state == TutorialState.BlockInput && reachedOpponent())
		{
			state = TutorialState.WaitInputRight;

			EventManager.OnStartTutorialState(state);

			EventManager.OnPause(true);
		}
	}

	private void updateStepSlipStream1()
	{
		if (state == TutorialState.BlockInput && reachedOpponent())
		{
			// Both slipstream steps accept either lane direction.
			state = TutorialState.WaitInputLeftOrRight;

			EventManager.OnStartTutorialState(state);

			EventManager.OnPause(true);
		}
	}

	private void updateStepSlipStream2()
	{
		if (state == TutorialState.BlockInput && reachedOpponent())
		{
			state = TutorialState.WaitInputLeftOrRight;

			EventManager.OnStartTutorialState(state);

			EventManager.OnPause(true);
		}
	}

	private void updateTurbo()
	{
		// The Turbo step waits for turbo to switch on rather than for an opponent.
		if (state == TutorialState.BlockInput && GameplayData.IsTurboEnabled)
		{
			state = TutorialState.FreeInput;
			
			EventManager.OnStartTutorialState(state);

			// Ending phase uses Time.time, not race time.
			startEndingT = Time.time;
		}
		else if (state == TutorialState.FreeInput)
		{
			// Example: ending starts at 10 s; the countdown fires after 13 s and the tutorial ends
			// after 15 s.
			if (Time.time - startEndingT > endingDuration)
			{
				StartCoroutine(setNextStep());
			}
			else if (Time.time - startEndingT > endingDuration - endingCountDownDuration && !countDown)
			{
				EventManager.OnTutorialCowntDown(endingCountDownDuration);

				countDown = true;
			}
		}
	}

	private IEnumerator setNextStep()
	{
		// The step changes only after the current frame finishes, so this frame's code still sees
		// the old step.
		yield return new WaitForEndOfFrame();
		if (step == TutorialStep.Left)
		{
			setStepRight();
		}
		else if (step == TutorialStep.Right)
		{
			setStepSlipStream1();
		}
		else if (step == TutorialStep.SlipStream1)
		{
			setStepSlipStream2();
		}
		else if (step == TutorialStep.SlipStream2)
		{
			setStepTurbo();
		}
		else if (step == TutorialStep.Turbo)
		{
			endTutorial();
		}
	}

	private void setStepLeft()
	{

        AlleTro.Bridge.logEventGoogleAnalytics("Tutorial", "Step1", "Start_ftue");

        step = TutorialStep.Left;

		// Each step setter resets to BlockInput, so input is ignored until the next opponent is
		// reached.
		state = TutorialState.BlockInput;

		EventManager.OnStartTutorialStep(step);

		EventManager.OnStartTutorialState(state);

		// Shared step lets other scripts, such as ItemSlipsteam, react to the current tutorial
		// step.
		GameplayData.TutorialStep = step;
	}

	private void setStepRight()
	{

        AlleTro.Bridge.logEventGoogleAnalytics("Tutorial", "Step2", "_");

        step = TutorialStep.Right;

		state = TutorialState.BlockInput;

		EventManager.OnStartTutorialStep(step);

		EventManager.OnStartTutorialState(state);

		GameplayData.TutorialStep = step;
	}

	private void setStepSlipStream1()
	{

        AlleTro.Bridge.logEventGoogleAnalytics("Tutorial", "Step3", "_");

        step = TutorialStep.SlipStream1;

		state = TutorialState.BlockInput;

		EventManager.OnStartTutorialStep(step);

		EventManager.OnStartTutorialState(state);

		GameplayData.TutorialStep = step;
	}

	private void setStepSlipStream2()
	{

        AlleTro.Bridge.logEventGoogleAnalytics("Tutorial", "Step4", "_");

        step = TutorialStep.SlipStream2;

		state = TutorialState.BlockInput;

		EventManager.OnStartTutorialStep(step);

		EventManager.OnStartTutorialState(state);

		GameplayData.TutorialStep = step;
	}

	private void setStepTurbo()
	{

        AlleTro.Bridge.logEventGoogleAnalytics("Tutorial", "Step5", "_");

        step = TutorialStep.Turbo;

		state = TutorialState.BlockInput;

		EventManager.OnStartTutorialStep(step);

		EventManager.OnStartTutorialState(state);

		GameplayData.TutorialStep = step;
	}
}
