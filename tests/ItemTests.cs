/*
 * Checks the in-race item behaviours by driving frames through Host. ItemKinematics traffic motion
 * is followed across time-out, save-me, abort and end of race. ItemReductive and ItemSlipsteam are
 * checked for colour, rotation and animation. Coin, checkpoint and ramp triggers are tested
 * against the Player layer, along with scenery rotation and following. Box, Animated and Frames
 * build colliders and clip sets and advance time. stage.Log records animation calls as lines that
 * the asserts match by suffix.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class ItemTests
{
	/// <summary>
	/// Filled by the event handlers each test adds, in the order the events fire.
	/// </summary>
	private readonly List<string> events = new List<string>();

	private static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Host.Frame();
		}
	}

	private static GameObject Box(string name, Vector3 position, Vector3 size)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = position;
		gameObject.AddComponent<BoxCollider>().size = size;
		return gameObject;
	}

	private static Animation Animated(GameObject gameObject, params string[] clips)
	{
		Animation animation = gameObject.AddComponent<Animation>();
		foreach (string clip in clips)
		{
			animation.AddClip(new AnimationClip(), clip);
		}
		return animation;
	}

	[Fact]
	public void TrafficRunsSlowsOnTimeOutAndResumesOnSaveMeOrAbort()
	{
		using (Stage stage = new Stage())
		{
			GameplayData.GameplayState = Gameplay.State.Racing;
			GameplayData.GameDirection = GameDirection.Forward;
			// At 6 units per second and 1/60 s per frame, traffic advances 0.1 per frame.
			GameplayData.SpeedIniTraffic = 6f;
			Transform item = new GameObject("Traffic").AddComponent<ItemKinematics>().transform;
			Frames(1);
			// Nothing moves before OnSpawnItem, even while Racing.
			Assert.Equal(0f, item.position.z);

			EventManager.OnSpawnItem();
			Frames(1);
			Assert.Equal(0.1f, item.position.z, 4);
			EventManager.OnRaceTimeOut();
			Frames(30);
			// The expected distance averages 5.7 and 0 over 20 frames of 1/60 s, which gives 0.95,
			// so the item has stopped before the 30 frames end.
			Assert.Equal(0.1f + (5.7f + 0f) / 2f * 20f / 60f, item.position.z, 3);
			EventManager.OnSpawnItem();
			Frames(1);
			// A spawn during the time-out adds no distance: the position is still 0.1 + 0.95 one
			// frame later.
			Assert.Equal(0.1f + 0.95f, item.position.z, 3);
			EventManager.OnSaveMe();
			Frames(30);
			float resumed = item.position.z;
			Frames(1);
			// After OnSaveMe and 30 frames, the full 0.1 per frame is back.
			Assert.Equal(resumed + 0.1f, item.position.z, 3);
			EventManager.OnRaceTimeOut();
			Frames(30);
			EventManager.OnAbortRaceTimeOut();
			Frames(30);
			resumed = item.position.z;
			Frames(1);
			Assert.Equal(resumed + 0.1f, item.position.z, 3);
			EventManager.OnEndRace();
			Frames(1);
			// After OnEndRace, a frame adds no distance.
			Assert.Equal(resumed + 0.1f, item.position.z, 3);
		}
	}

	[Fact]
	public void StaticTrafficNeverMoves()
	{
		using (Stage stage = new Stage())
		{
			GameplayData.GameplayState = Gameplay.State.Racing;
			GameplayData.GameDirection = GameDirection.Static;
			Transform item = new GameObject("Traffic").AddComponent<ItemKinematics>().transform;

			EventManager.OnSpawnItem();
			Frames(2);

			// With GameDirection.Static, the spawned item stays at z 0.
			Assert.Equal(0f, item.position.z);
		}
	}

	[Fact]
	public void ReductiveAnswersOnlyItsRoot()
	{
		using (Stage stage = new Stage())
		{
			GameObject root = new GameObject("Reductive");
			GameObject model = new GameObject("Model");
			model.transform.parent = root.transform;
			// Waking the item turns this 90° model rotation back to identity, as asserted below.
			model.transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
			GameObject item = Stage.Inactive("Item");
			item.transform.parent = model.transform;
			Material shared = new Material();
			// After waking, the renderer holds a new material instance, so colour changes leave
			// the shared one alone.
			item.AddComponent<MeshRenderer>().sharedMaterial = shared;
			Animated(item, "Take");
			ItemReductive reductive = item.AddComponent<ItemReductive>();
			reductive.goodColor = Color.green;
			reductive.evilColor = Color.red;
			item.SetActive(true);
			Material own = item.GetComponent<MeshRenderer>().sharedMaterial;
			Assert.Equal(Quaternion.identity, model.transform.rotation);
			Assert.Equal(Color.green, own.color);
			Assert.NotSame(shared, own);
			// On waking, Take is played, sampled and stopped.
			Assert.EndsWith("[Animation Item] plays Take (Take→1)\n[Animation Item] samples (Take→1)\n[Animation Item] stops ()\n", stage.Log.ToString());

			// Neither the model's transform id nor the root GameObject's id matches. The colour
			// stays green and only a stop is logged.
			EventManager.OnConvertReductive(model.transform.GetInstanceID(), false);
			EventManager.OnTakeReductive(root.GetInstanceID());
			Assert.Equal(Color.green, own.color);
			Assert.EndsWith("[Animation Item] stops ()\n", stage.Log.ToString());
			// With the root transform's id, convert turns the model 180° and the colour red, and
			// take plays Take again.
			EventManager.OnConvertReductive(root.transform.GetInstanceID(), false);
			EventManager.OnTakeReductive(root.transform.GetInstanceID());
			Assert.Equal(Quaternion.Euler(new Vector3(0f, 180f, 0f)), model.transform.rotation);
			Assert.Equal(Color.red, own.color);
			Assert.EndsWith("[Animation Item] plays Take (Take→1)\n", stage.Log.ToString());
			// Take is still running after 50 frames and is stopped by frame 70.
			Frames(50);
			Assert.EndsWith("plays Take (Take→1)\n", stage.Log.ToString());
			Frames(20);
			Assert.EndsWith("[Animation Item] stops ()\n", stage.Log.ToString());
		}
	}

	[Fact]
	public void SlipstreamShowsPlaysAndResets()
	{
		using (Stage stage = new Stage())
		{
			GameObject item = Stage.Inactive("Slipstream");
			Material shared = new Material();
			item.AddComponent<MeshRenderer>().sharedMaterial = shared;
			Animated(item, "ItemSlipsteam_GameDirectionFW", "ItemSlipsteam_GameDirectionBW");
			ItemSlipsteam slipstream = item.AddComponent<ItemSlipsteam>();
			slipstream.enabledColor = Color.green;
			slipstream.disabledColor = Color.red;
			item.SetActive(true);
			GameplayData.TutorialActive = false;
			GameplayData.IsTurboEnabled = false;
			GameplayData.GameDirection = GameDirection.Static;
			item.transform.rotation = Quaternion.Euler(new Vector3(0f, 5f, 0f));

			// After these three calls, the colour is enabledColor, the 5° turn is gone, and the
			// forward clip has been rewound, played, sampled and stopped.
			slipstream.UpdateMaterial(false);
			slipstream.StartItem();
			slipstream.UpdateItem();
			Assert.Equal(Color.green, shared.color);
			Assert.Equal(Quaternion.identity, item.transform.rotation);
			Assert.EndsWith("rewinds ItemSlipsteam_GameDirectionFW ()\n[Animation Slipstream] plays ItemSlipsteam_GameDirectionFW (ItemSlipsteam_GameDirectionFW→1)\n[Animation Slipstream] samples (ItemSlipsteam_GameDirectionFW→1)\n[Animation Slipstream] stops ItemSlipsteam_GameDirectionFW ()\n", stage.Log.ToString());
			// GetItem plays the forward clip, which is stopped by frame 70.
			slipstream.GetItem();
			Assert.EndsWith("plays ItemSlipsteam_GameDirectionFW (ItemSlipsteam_GameDirectionFW→1)\n", stage.Log.ToString());
			Frames(70);
			Assert.EndsWith("stops ItemSlipsteam_GameDirectionFW ()\n", stage.Log.ToString());

			GameplayData.TutorialActive = true;
			// At tutorial step Left, StartItem hides the item; at Right and SlipStream1 it shows
			// the item again after DisableObj.
			GameplayData.TutorialStep = Tutorial.TutorialStep.Left;
			slipstream.StartItem();
			Assert.False(item.activeInHierarchy);
			foreach (Tutorial.TutorialStep step in new Tutorial.TutorialStep[] { Tutorial.TutorialStep.Right, Tutorial.TutorialStep.SlipStream1 })
			{
				slipstream.DisableObj();
				GameplayData.TutorialStep = step;
				slipstream.StartItem();
				Assert.True(item.activeInHierarchy);
			}
			GameplayData.TutorialActive = false;
			// Outside the tutorial, an enabled turbo makes StartItem hide the item.
			GameplayData.IsTurboEnabled = true;
			slipstream.StartItem();
			Assert.False(item.activeInHierarchy);
		}
	}

	[Fact]
	public void PickUpsAnswerOnlyThePlayerLayer()
	{
		using (Stage stage = new Stage())
		{
			EventManager.TakeCoin += delegate(object sender, TakeCoinEventArgs e) { events.Add("coin " + e.Coin.name); };
			EventManager.CheckpointCrossing += delegate(object sender, System.EventArgs e) { events.Add("checkpoint"); };
			// The coin and the checkpoint both sit at z 10, so a Player-layer box there touches
			// both.
			GameObject coin = Box("Coin", new Vector3(0f, 0f, 10f), new Vector3(1f, 1f, 1f));
			coin.AddComponent<CoinTrigger>();
			GameObject checkpoint = Box("Checkpoint", new Vector3(0f, 0f, 10f), new Vector3(10f, 5f, 1f));
			checkpoint.AddComponent<CheckpointTrigger>();
			GameObject opponent = Box("Opponent", Vector3.zero, new Vector3(2f, 1f, 4f));
			opponent.layer = LayerMask.NameToLayer("Opponent");
			GameObject player = Box("Player", Vector3.zero, new Vector3(2f, 1f, 4f));
			player.layer = LayerMask.NameToLayer("Player");

			// Both boxes move between z 10 and 0 twice. The opponent never triggers, the coin
			// fires on each entry, and the checkpoint fires only on the first.
			foreach (float z in new float[] { 10f, 0f, 10f, 0f })
			{
				opponent.transform.position = new Vector3(0f, 0f, z);
				player.transform.position = new Vector3(0f, 0f, z);
				Frames(2);
			}
			// Toggling the checkpoint off and on re-arms it, so the next entry fires it again.
			checkpoint.SetActive(false);
			checkpoint.SetActive(true);
			player.transform.position = new Vector3(0f, 0f, 10f);
			Frames(2);

			Assert.Equal(new string[] { "coin Coin", "checkpoint", "coin Coin", "coin Coin", "checkpoint" }, events.ToArray());
		}
	}

	[Theory]
	[InlineData(0f, Lane.Middle, Lane.Middle, true)]
	[InlineData(3f, Lane.Middle, Lane.MiddleRight, true)]
	[InlineData(3f, Lane.Middle, Lane.Middle, false)]
	public void ARampJumpsAPlayerInItsLaneOnce(float rampX, Lane currentLane, Lane newLane, bool jumps)
	{
		using (Stage stage = new Stage())
		{
			EventManager.JumpRamp += delegate(object sender, System.EventArgs e) { events.Add("jump"); };
			GameObject playerObject = Box("Player", new Vector3(0f, 0f, 40f), new Vector3(2f, 1f, 4f));
			Player player = playerObject.AddComponent<Player>();
			player.CurrentLane = currentLane;
			player.NewLane = newLane;
			// At rampX 3 the ramp and the player never overlap in x, so by the inline data only
			// NewLane MiddleRight makes the ramp jump the player.
			BoxCollider ramp = Box("Ramp", new Vector3(rampX, 0f, 50f), new Vector3(3f, 1f, 10f)).GetComponent<BoxCollider>();
			ramp.gameObject.AddComponent<Ramp>();
			List<bool> colliderOn = new List<bool>();

			// The player steps from z 40 to 60. When it jumps, the ramp collider is off from 42.5
			// through 50 and back on by 57.5, and JumpRamp fires once.
			foreach (float z in new float[] { 40f, 42.5f, 43f, 50f, 57.5f, 60f })
			{
				playerObject.transform.position = new Vector3(0f, 0f, z);
				Frames(1);
				colliderOn.Add(ramp.enabled);
			}

			Assert.Equal(jumps ? new List<string> { "jump" } : new List<string>(), events);
			Assert.Equal(new List<bool> { true, !jumps, !jumps, !jumps, true, true }, colliderOn);
		}
	}

	[Fact]
	public void SceneryRotatesAndFollowsThePlayer()
	{
		using (Stage stage = new Stage())
		{
			GameplayData.GameplayState = Gameplay.State.Racing;
			GameObject player = Box("Player", new Vector3(0f, 0f, 30f), Vector3.zero);
			player.AddComponent<Player>();
			GameObject spinner = new GameObject("Spinner");
			// Adding ItemRotate resets this 5° tilt to identity, as asserted.
			spinner.transform.rotation = Quaternion.Euler(new Vector3(5f, 0f, 0f));
			spinner.AddComponent<ItemRotate>();
			Assert.Equal(Quaternion.identity, spinner.transform.rotation);
			GameObject tree = Stage.Inactive("Tree");
			tree.AddComponent<AtrezoFollow>().posFromPlayer = new Vector3(-8f, 2f, 50f);
			tree.SetActive(true);

			Frames(60);

			// 60 frames turn the spinner to 100° about y.
			Assert.Equal(Quaternion.Euler(new Vector3(0f, 100f, 0f)), spinner.transform.rotation);
			// While Racing, the tree keeps posFromPlayer from the player at z 30, giving z 80. In
			// Offgame it stays put when the player moves.
			Assert.Equal(new Vector3(-8f, 2f, 80f), tree.transform.position);
			GameplayData.GameplayState = Gameplay.State.Offgame;
			player.transform.position = new Vector3(0f, 0f, 60f);
			Frames(2);
			Assert.Equal(new Vector3(-8f, 2f, 80f), tree.transform.position);
			spinner.SetActive(false);
			// Disabling the spinner resets its rotation.
			Assert.Equal(Quaternion.identity, spinner.transform.rotation);
		}
	}
}
