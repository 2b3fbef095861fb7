/*
 * Drives the tutorial through its five steps and checks the order of the events it raises. Scene
 * subscribes listeners that write each step, state, pause, resume, countdown and end into a list.
 * It then builds a CoreConfig, a Player with a box collider and a Tutorial, sets GameplayData,
 * runs one frame and starts the tutorial. Opponent places a box on the Opponent layer a chosen
 * distance ahead; an opponent close enough makes a step pause.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	private readonly List<string> events = new List<string>();
	private float freeAt;

	private void Scene(GameDirection direction, int playerInd)
	{
		EventManager.StartTutorialStep += delegate(object sender, StartTutorialStepEventArgs e) { events.Add("step " + e.Step); };
		// freeAt is reset on every state event, so the countdown and end entries report the
		// seconds since the latest state, which in the last step is FreeInput.
		EventManager.StartTutorialState += delegate(object sender, StartTutorialStateEventArgs e) { events.Add("state " + e.State); freeAt = Time.time; };
		EventManager.Pause += delegate(object sender, PauseEventArgs e) { events.Add("pause"); };
		EventManager.Resume += delegate(object sender, System.EventArgs e) { events.Add("resume"); };
		EventManager.TutorialCowntDown += delegate(object sender, TutorialCowntDownEventArgs e) { events.Add("countdown " + e.Duration + " after " + System.Math.Round(Time.time - freeAt, 1)); };
		EventManager.EndTutorial += delegate(object sender, System.EventArgs e) { events.Add("end after " + System.Math.Round(Time.time - freeAt, 1)); };
		new GameObject("CoreConfig").AddComponent<CoreConfig>().gameDirection = direction;
		GameObject player = new GameObject("Player");
		player.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
		player.AddComponent<Player>();
		new GameObject("Tutorial").AddComponent<Tutorial>();
		GameplayData.PlayerInd = playerInd;
		GameplayData.IsTurboEnabled = false;
		GameplayData.GameplayState = Gameplay.State.Racing;
		Host.Frame();
		EventManager.OnStartTutorial();
	}

	/// <summary>An opponent whose near end is that far ahead of the tutorial's ray origin (z 8).</summary>
	private static GameObject Opponent(float distance)
	{
		GameObject opponent = new GameObject("Opponent");
		opponent.layer = LayerMask.NameToLayer("Opponent");
		opponent.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
		// The box is 4 deep, so its centre sits 2 beyond its near end. A distance of 20 puts the
		// centre at z 30 and the near end at z 28.
		opponent.transform.position = new Vector3(0f, 0f, 8f + distance + 2f);
		return opponent;
	}

	private static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Host.Frame();
		}
	}

	[Fact]
	public void TheTutorialRunsThroughItsFiveSteps()
	{
		using (Stage stage = new Stage())
		{
			Scene(GameDirection.Forward, 0);
			Assert.True(GameplayData.TutorialActive);
			Assert.Equal(Tutorial.TutorialStep.Left, GameplayData.TutorialStep);
			GameObject first = Opponent(20f);
			Frames(1);
			// Right is pressed first during the Left step and does not advance it. Only the Left
			// press that follows does, which leaves BlockInput as the last event.
			EventManager.OnPlayerInputKey(InputAction.Right);
			EventManager.OnPlayerInputKey(InputAction.Left);
			Frames(2);
			Assert.Equal("state BlockInput", events[events.Count - 1]);
			first.SetActive(false);
			Opponent(20f);
			Frames(1);
			EventManager.OnPlayerInputKey(InputAction.Right);
			Frames(1);
			// The opponent is placed at 18 and then moved to 10 before the Left press that ends
			// the SlipStream1 step.
			GameObject far = Opponent(18f);
			Frames(1);
			far.transform.position = new Vector3(0f, 0f, 8f + 10f + 2f);
			Frames(1);
			EventManager.OnPlayerInputKey(InputAction.Left);
			Frames(1);
			Opponent(10f);
			Frames(1);
			EventManager.OnPlayerInputKey(InputAction.Right);
			Frames(2);
			// With turbo enabled, the Turbo step reaches FreeInput. The expected list has the
			// 2-second countdown 3 seconds later and the end 5 seconds after FreeInput; the 400
			// frames give that time to pass.
			GameplayData.IsTurboEnabled = true;
			Frames(400);

			Assert.Equal(new string[] {
				"step Left", "state BlockInput", "state WaitInputLeft", "pause", "resume",
				"step Right", "state BlockInput", "state WaitInputRight", "pause", "resume",
				"step SlipStream1", "state BlockInput", "state WaitInputLeftOrRight", "pause", "resume",
				"step SlipStream2", "state BlockInput", "state WaitInputLeftOrRight", "pause", "resume",
				"step Turbo", "state BlockInput", "state FreeInput", "countdown 2 after 3", "end after 5" }, events.ToArray());
			Assert.Contains("[Analytics] event Tutorial/Step1/Start_ftue", stage.Log.ToString());
			Assert.Contains("[Analytics] event Tutorial/Step5/_", stage.Log.ToString());
			Assert.True(Database.LoadTutorialDone());
			Assert.Equal(Tutorial.TutorialStep.None, GameplayData.TutorialStep);
			Assert.False(GameplayData.TutorialActive);
		}
	}

	[Theory]
	[InlineData(GameDirection.Forward, 0, Gameplay.State.Racing, false)]
	[InlineData(GameDirection.Forward, 2, Gameplay.State.Racing, true)]
	[InlineData(GameDirection.Backward, 1, Gameplay.State.Racing, true)]
	[InlineData(GameDirection.Static, 0, Gameplay.State.Pause, false)]
	public void AnOpponentStopsTheStepWithinItsDistanceWhileRacing(GameDirection direction, int playerInd, Gameplay.State state, bool stops)
	{
		using (Stage stage = new Stage())
		{
			Scene(direction, playerInd);
			GameplayData.GameplayState = state;
			Opponent(30f);

			Frames(2);

			Assert.Equal(stops, events.Contains("pause"));
		}
	}
}
