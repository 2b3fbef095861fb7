/*
 * Drives a distance-triggered gameplay event through the Far, Near, Preparing and Running states,
 * but only while the race is in the Racing state. initHandler picks the trigger distances and arms
 * the machine in Far; Update then calls updateStates each frame, which tests the shared RealMeters
 * and RaceTime and calls the subclass hooks. This base sets no state after Far and never writes
 * prepareT or beginT, so the hooks must move state on and record those times.
 */
using UnityEngine;

public abstract class GameplayEventController : MonoBehaviour

{
	public enum State
	{
		Disabled,
		Far,
		Near,
		Preparing,
		Running
    }

	protected State state;

	protected int distanceToNear;

	protected int distanceToEvent;

	protected float duration;

	protected float beginT;

	protected float prepareT;

	protected int checkpointDistance = 600;

	protected int checkpointOffset = 10;

	protected int spawnOffset = 100;

	protected int eventOffset = 50;

	protected float prepareDuration = 3f;

    protected abstract void run();

    protected abstract void nearEvent();

    protected abstract void prepareEvent();

    protected abstract void beginEvent();

	protected void initHandler(object sender, GameplayEventArgs e)
	{
		// Random.Range with ints excludes its upper bound, hence +1. Example: min 2 and max 3
		// picks 2 or 3 checkpoints of 600, giving 1360 or 1960 once the three offsets add 160.
		distanceToNear = UnityEngine.Random.Range(e.DistToNearMin, e.DistToNearMax + 1) * checkpointDistance + spawnOffset + checkpointOffset + eventOffset;

		// The +1 makes DistToEventMax a possible pick too, as above.
		distanceToEvent = UnityEngine.Random.Range(e.DistToEventMin, e.DistToEventMax + 1);

		duration = e.EventDuration;

		state = State.Far;

		// Initial countdown; Near and Preparing overwrite it with the meters still left.
		GameplayData.DistToBeginEvent = distanceToNear + distanceToEvent;

		GameplayData.EventPrepareTimeLeft = prepareDuration;

		// Sets both the shared event length and the displayed time left to the full duration.
		GameplayData.EventTimeLeft = (GameplayData.EventDuration = duration);
	}

	protected bool waitIsNear()
	{
		return GameplayData.RealMeters > distanceToNear;
	}

	protected bool waitIsOver()
	{
		return GameplayData.RealMeters > distanceToNear + distanceToEvent;
	}

	protected float getPrepareTimeLeft()
	{
		// Seconds of prepare left since prepareT; example: 3 minus 1.2 elapsed race seconds gives
		// 1.8.
		return prepareDuration - (GameplayData.RaceTime - prepareT);
	}

	protected bool prepareEnded()
	{
		return getPrepareTimeLeft() <= 0f;
	}

	protected void updateStates()
	{
		switch (state)
		{
            case State.Disabled:
            return;
			case State.Far:
			if (waitIsNear())
			{
				nearEvent();
			}
			break;
			case State.Near:
			// While turbo is on the event stays in Near even past its distance, so the else branch
			// can drive the countdown negative.
			if (waitIsOver() && !GameplayData.IsTurboEnabled)
			{
				prepareEvent();
			}
			else
			{
				GameplayData.DistToBeginEvent = distanceToNear + distanceToEvent - GameplayData.RealMeters;
            }
			break;
			case State.Preparing:
			if (prepareEnded())
			{
				beginEvent();
			}
			else
			{
				GameplayData.DistToBeginEvent = distanceToNear + distanceToEvent - GameplayData.RealMeters;
				GameplayData.EventPrepareTimeLeft = getPrepareTimeLeft();
            }
			break;
			case State.Running:
			run();
			break;
		}
	}

	private void Update()
	{
		if (GameplayData.GameplayState == Gameplay.State.Racing)
		{
            updateStates();
        }
	}

	protected bool timeOut()
	{
		return getTimeLeft() <= 0f;
	}

	protected float getTimeLeft()
	{
		// Seconds left since beginT; timeOut turns true once this reaches zero or below.
		return duration - (GameplayData.RaceTime - beginT);
	}
}
