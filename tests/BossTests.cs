using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class BossTests
{
	/// <summary>
	/// The narrow ranges (near 1 to 2, event 100 to 101) let the tests list every starting
	/// distance, and the 10 second duration keeps the countdowns in whole numbers.
	/// </summary>
	private static CoreConfig Config()
	{
		CoreConfig config = new GameObject("CoreConfig").AddComponent<CoreConfig>();
		config.boss.BossNearDistMin = 1;
		config.boss.BossNearDistMax = 2;
		config.boss.BossDistToEventMin = 100;
		config.boss.BossDistToEventMax = 101;
		config.boss.BossDuration = 10f;
		config.boss.BossCoinsReward = 150;
		return config;
	}

	/// <summary>
	/// Adds to the running totals instead of setting them, then runs one host frame.
	/// </summary>
	private static void Advance(int meters, float seconds)
	{
		GameplayData.RealMeters += meters;
		GameplayData.RaceTime += seconds;
		Host.Frame();
	}

	[Fact]
	public void TheBossEventRunsFromFarToItsEnd()
	{
		using (Stage stage = new Stage())
		{
			CoreConfig config = Config();
			GameObject boss = new GameObject("Boss");
			new GameObject("BossEvent").AddComponent<BossEventController>().boss = boss;
			List<GameObject> spawned = new List<GameObject>();
			EventManager.SpawnBoss += delegate(object sender, SpawnBossEventArgs e) { spawned.Add(e.Boss); };
			GameplayData.RealMeters = 0;
			GameplayData.RaceTime = 0f;
			GameplayData.IsTurboEnabled = false;
			EventManager.OnStartGame(new GameplayEventsData(config.boss));
			int total = GameplayData.DistToBeginEvent;
			int near = total > 1300 ? 1360 : 760;
			Assert.Equal(10f, GameplayData.EventTimeLeft);
			Assert.Equal(10f, GameplayData.EventDuration);
			Assert.Equal(3f, GameplayData.EventPrepareTimeLeft);

			// While paused, two frames with near + 1 meters added must leave the distance
			// unchanged.
			GameplayData.GameplayState = Gameplay.State.Pause;
			Advance(near + 1, 0f);
			Advance(0, 0f);
			Assert.Equal(total, GameplayData.DistToBeginEvent);
			GameplayData.GameplayState = Gameplay.State.Racing;
			Advance(0, 0f);
			Advance(10, 0f);
			// Once racing, the near + 1 meters added while paused and the 10 new ones both come
			// off: total - near - 11.
			Assert.Equal(total - near - 11, GameplayData.DistToBeginEvent);
			GameplayData.IsTurboEnabled = true;
			Advance(total - near, 1f);
			Advance(0, 1f);
			// With turbo on, the preparation countdown stays at 3 even though 2 seconds have
			// passed.
			Assert.Equal(3f, GameplayData.EventPrepareTimeLeft);
			GameplayData.IsTurboEnabled = false;
			Advance(0, 0f);
			Advance(5, 1f);
			Assert.Equal(2f, GameplayData.EventPrepareTimeLeft);
			// Worked out: (total - near - 11) - (total - near) - 5 = -16, and one second has come
			// off the 3 second preparation.
			Assert.Equal(-16, GameplayData.DistToBeginEvent);
			Assert.Empty(spawned);
			// The last 2 seconds of preparation bring the spawn, which must carry the controller's
			// boss.
			Advance(0, 2f);
			Assert.Equal(new List<GameObject> { boss }, spawned);
			Advance(0, 4f);
			Assert.Equal(6f, GameplayData.EventTimeLeft);
			Advance(0, 6f);
			Assert.Equal(0f, GameplayData.EventTimeLeft);
			// The time left stops at 0 and does not go negative.
			Advance(0, 1f);
			Assert.Equal(0f, GameplayData.EventTimeLeft);
		}
	}

	[Fact]
	public void NearAndEventDistancesIncludeBothEnds()
	{
		using (Stage stage = new Stage())
		{
			CoreConfig config = Config();
			new GameObject("BossEvent").AddComponent<BossEventController>();
			HashSet<int> seen = new HashSet<int>();

			for (int i = 0; i < 200; i++)
			{
				EventManager.OnStartGame(new GameplayEventsData(config.boss));
				seen.Add(GameplayData.DistToBeginEvent);
			}

			// Each expected value is 760 or 1360 plus 100 or 101, and 200 starts must give all
			// four and nothing else.
			Assert.Equal(new HashSet<int> { 860, 861, 1460, 1461 }, seen);
		}
	}

	[Fact]
	public void TheBossUIFollowsTheEvent()
	{
		using (Stage stage = new Stage())
		{
			CoreConfig config = Config();
			GameObject worldCamera = new GameObject("Main Camera");
			worldCamera.AddComponent<Camera>().cullingMask = 1;
			GameObject uiCamera = new GameObject("UI Camera");
			uiCamera.AddComponent<Camera>().cullingMask = 1 << 5;
			uiCamera.transform.position = new Vector3(100f, 0f, 0f);
			GameObject text = new GameObject("BossText");
			text.layer = 5;
			text.AddComponent<UILabel>();
			text.AddComponent<BossFloatingText>().worldCamera = worldCamera.GetComponent<Camera>();
			UILabel reward = new GameObject("BossReward").AddComponent<UILabel>();
			reward.gameObject.AddComponent<UIBossReward>();
			UISprite bar = new GameObject("BossTimeBar").AddComponent<UISprite>();
			bar.gameObject.AddComponent<UIBossTimeBar>();
			GameObject boss = new GameObject("Boss");
			boss.transform.position = new Vector3(2f, 0f, 20f);
			Host.Frame();

			EventManager.OnStartGame(new GameplayEventsData(config.boss));
			GameplayData.EventTimeLeft = 2.5f;
			EventManager.OnSpawnBoss(boss);
			Host.Frame();

			// 150 is BossCoinsReward from Config.
			Assert.Equal("+150", reward.text);
			// 2.5 seconds left of the 10 second duration is a quarter.
			Assert.Equal(0.25f, bar.fillAmount);
			Assert.Equal(102f, text.transform.position.x, 3);
			Assert.Equal(3f, text.transform.position.y, 3);
			Assert.Equal(0f, text.transform.position.z);
		}
	}
}
