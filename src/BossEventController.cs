using UnityEngine;

/// <summary>
/// The boss race event. StartGame's boss data sets it up; once running it spawns the boss and
/// counts the event time down until it runs out.
/// </summary>
public class BossEventController : GameplayEventController
{
	public GameObject boss;

	private void OnEnable()
	{
		EventManager.StartGame += startGameHandler;
	}

	private void OnDisable()
	{
		EventManager.StartGame -= startGameHandler;
	}

	private void startGameHandler(object sender, StartGameEventArgs e)
	{
		CoreConfig.BossData bossData = e.GameplayEventsData.boss;
		GameplayEventArgs args = new GameplayEventArgs();
		args.DistToNearMin = bossData.BossNearDistMin;
		args.DistToNearMax = bossData.BossNearDistMax;
		args.DistToEventMin = bossData.BossDistToEventMin;
		args.DistToEventMax = bossData.BossDistToEventMax;
		args.EventDuration = bossData.BossDuration;
		initHandler(sender, args);
	}

	protected override void nearEvent()
	{
		state = State.Near;
	}

	protected override void prepareEvent()
	{
		prepareT = GameplayData.RaceTime;
		state = State.Preparing;
	}

	protected override void beginEvent()
	{
		beginT = GameplayData.RaceTime;
		GameplayData.EventPrepareTimeLeft = 0f;
		state = State.Running;
		EventManager.OnSpawnBoss(boss);
	}

	protected override void run()
	{
		if (timeOut())
		{
			GameplayData.EventTimeLeft = 0f;
			state = State.Disabled;
		}
		else
		{
			GameplayData.EventTimeLeft = getTimeLeft();
		}
	}
}
