/*
 * Moves an item along +z at traffic speed during a race, and eases it to a stop or back up to
 * speed around a race time-out. The event handlers only set the running, smoothStopping and
 * smoothResuming flags; LateUpdate reads them in that order of priority and moves the item.
 * Nothing moves when the direction is Static, the game is off, or it is paused.
 */
using UnityEngine;

public sealed class ItemKinematics : MonoBehaviour

{
	private bool smoothStopping;

	private bool smoothResuming;

	private bool running;

	private float speed;

	private void OnEnable()
	{

        EventManager.SpawnItem += startRunningHandler;

		EventManager.EndRace += endRunningHandler;

		EventManager.RaceTimeOut += raceTimeOutHandler;

		EventManager.AbortRaceTimeOut += abortRaceTimeOutHandler;

		EventManager.SaveMe += saveMeHandler;
    }

	/// <summary>
	/// SpawnItem is removed here too, in case the item is disabled before any spawn reached it.
	/// </summary>
	private void OnDisable()
	{

        EventManager.SpawnItem -= startRunningHandler;

        EventManager.EndRace -= endRunningHandler;

		EventManager.RaceTimeOut -= raceTimeOutHandler;

		EventManager.AbortRaceTimeOut -= abortRaceTimeOutHandler;

		EventManager.SaveMe -= saveMeHandler;
    }

	private void startRunningHandler(object sender, System.EventArgs e)
	{

        // Unsubscribes at once so only the first spawn after enabling starts this item; a later
        // spawn needs a fresh OnEnable.
        EventManager.SpawnItem -= startRunningHandler;
        initSpeed();
        smoothStopping = false;
        smoothResuming = false;
        running = true;
    }

	private void endRunningHandler(object sender, System.EventArgs e)
	{
        smoothStopping = false;
        smoothResuming = false;
		running = false;
    }

	private void raceTimeOutHandler(object sender, System.EventArgs e)
	{
        smoothStopping = true;
        smoothResuming = false;
        running = false;
	}

	public void saveMeHandler(object sender, System.EventArgs e)
	{
		// Takes effect only while running is false, since LateUpdate tests running first.
		smoothResuming = true;
	}

	public void abortRaceTimeOutHandler(object sender, System.EventArgs e)
	{
		smoothResuming = true;
	}

	private void LateUpdate()
	{
		if (GameplayData.GameDirection != GameDirection.Static)
        {
            // The branches are exclusive, so a running item never eases even if a smooth flag is
            // set.
            if (GameplayData.Playing && !GameplayData.Pause && running)
            {
                updatePos();
            }
            else if (GameplayData.Playing && !GameplayData.Pause && smoothStopping)
            {
                updateSmoothStopping();
            }
            else if (GameplayData.Playing && !GameplayData.Pause && smoothResuming)
            {
                updateSmoothResuming();
            }
        }
	}

	private void updatePos()
	{
		transform.position = updateForwardPos(transform.position);
	}

	private Vector3 updateForwardPos(Vector3 currentPos)
	{
		return currentPos + new Vector3(0f, 0f, speed * Time.deltaTime);
	}

	private void initSpeed()
	{
		speed = GameplayData.SpeedIniTraffic;
	}

	private void updateSmoothStopping()
	{
		// Fixed step per frame, not scaled by time, so the stop lasts a set number of frames: from
		// a speed of 30 it takes 100 frames.
		speed -= 0.3f;
		if (speed <= 0f)
		{
            speed = 0f;
			smoothStopping = false;
		}
		// Still moves this frame, with zero speed on the frame the stop completes.
		transform.position = updateForwardPos(transform.position);
	}

	private void updateSmoothResuming()
	{
		speed += 0.3f;
		// Clamped to SpeedIniTraffic, after which updatePos takes over on later frames.
		if (speed >= GameplayData.SpeedIniTraffic)
		{
			speed = GameplayData.SpeedIniTraffic;
			smoothResuming = false;
			running = true;
		}
		transform.position = updateForwardPos(transform.position);
	}
}
