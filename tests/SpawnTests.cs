/*
 * Checks how a SpawnObj schedules spawn positions. Each test sets the game direction on a new
 * CoreConfig, builds a SpawnObj whose gap ranges each hold one value, resets it and reads
 * NextSpawnPos as the schedule advances. Gaps turns successive positions into gap lengths, so each
 * assertion compares a whole gap sequence. The last test maps each PatternElement lane ID to the
 * Lane of the same name.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SpawnTests
{
	/// <summary>Gap ranges of one value each, so every spawn position is exact.</summary>
	private static SpawnObj Spawn(GameDirection direction, float start, float end, float delta)
	{
		new GameObject("CoreConfig").AddComponent<CoreConfig>().gameDirection = direction;
		// The second set of values is the first plus one. The Backward row below, 21 shrinking by
		// 5 to 16 and then held at 13, shows that Backward reads this set.
		return new SpawnObj(PoolObjType.Coin, 1, 0, false, start, start, end, end, delta, start + 1f, start + 1f, end + 1f, end + 1f, delta);
	}

	private static List<float> Gaps(SpawnObj spawn, int count)
	{
		List<float> gaps = new List<float>();
		for (int i = 0; i < count; i++)
		{
			spawn.UpdateDist();
			float last = spawn.NextSpawnPos;
			spawn.UpdateNextSpawn();
			gaps.Add(spawn.NextSpawnPos - last);
		}
		return gaps;
	}

	[Fact]
	public void TheScheduleWidensItsGapsToTheEndValues()
	{
		using (Stage stage = new Stage())
		{
			SpawnObj spawn = Spawn(GameDirection.Forward, 10f, 20f, 4f);
			spawn.Reset();
			Assert.Equal(10f, spawn.NextSpawnPos);

			// The gap starts at 10 and grows by 4 per spawn until it reaches 20, then stays there:
			// 14, 18, 20, 20.
			Assert.Equal(new List<float> { 14f, 18f, 20f, 20f }, Gaps(spawn, 4));
			// With the gap now at 20, a position of 100 gives 120, and InitAfterIgnore(50)
			// likewise gives 70.
			spawn.UpdateNextSpawn(100f);
			Assert.Equal(120f, spawn.NextSpawnPos);
			spawn.InitAfterIgnore(50f);
			Assert.Equal(70f, spawn.NextSpawnPos);
		}
	}

	[Theory]
	[InlineData(GameDirection.Forward, -5f, new float[] { 15f, 12f, 12f })]
	[InlineData(GameDirection.Forward, 0f, new float[] { 20f, 20f, 20f })]
	[InlineData(GameDirection.Backward, -5f, new float[] { 16f, 13f, 13f })]
	public void ShrinkingZeroAndBackwardStaticRanges(GameDirection direction, float delta, float[] gaps)
	{
		using (Stage stage = new Stage())
		{
			SpawnObj spawn = Spawn(direction, 20f, 12f, delta);
			spawn.Reset();

			Assert.Equal(new List<float>(gaps), Gaps(spawn, 3));
		}
	}

	[Fact]
	public void EachPatternLaneIdGivesItsLane()
	{
		PatternElement element = new PatternElement();
		List<Lane> lanes = new List<Lane>();
		foreach (PatternElement.LaneID laneId in new PatternElement.LaneID[] { PatternElement.LaneID.Left, PatternElement.LaneID.MiddleLeft, PatternElement.LaneID.Middle, PatternElement.LaneID.MiddleRight, PatternElement.LaneID.Right })
		{
			element.laneId = laneId;
			lanes.Add(element.lane);
		}

		Assert.Equal(new List<Lane> { Lane.Left, Lane.MiddleLeft, Lane.Middle, Lane.MiddleRight, Lane.Right }, lanes);
	}
}
