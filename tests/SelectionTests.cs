/*
 * Builds a selection screen of three racers and five land and five air scenery blocks, then checks
 * SelectionManager. Blocks scroll and wrap, and left and right keys move the focus. A click sends
 * the focused racer to play, and the start and end of a race hide and restore the scene. The air
 * environment uses its own scenery. Scene subscribes handlers that record the FocusPlayer and
 * SelectToPlay indices, and it runs one frame before returning.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class SelectionTests
{
	private readonly List<int> focused = new List<int>();
	private readonly List<int> selected = new List<int>();
	private CoreConfig config;
	private SelectionManager selection;

	private void Scene(GameEnvironment environment)
	{
		EventManager.FocusPlayer += delegate(object sender, FocusPlayerEventArgs e) { focused.Add(e.PlayerInd); };
		EventManager.SelectToPlay += delegate(object sender, SelectToPlayEventArgs e) { selected.Add(e.PlayerInd); };
		GameplayData.GameplayState = Gameplay.State.Offgame;
		RenderSettings.skybox = new Material();
		config = new GameObject("CoreConfig").AddComponent<CoreConfig>();
		config.gameEnvironment = environment;
		for (int i = 0; i < 3; i++)
		{
			CoreConfig.PlayerData player = new CoreConfig.PlayerData();
			player.playerSelection = new GameObject("Selection" + i);
			// Racers start 4 apart on x, so racer 2 returns to (8, 0, 0) after the race.
			player.iniSelectionPosition = new Vector3(i * 4f, 0f, 0f);
			config.players.Add(player);
		}
		GameObject manager = Stage.Inactive("SelectionManager");
		selection = manager.AddComponent<SelectionManager>();
		selection.selectionScenaryLand = new GameObject("Land");
		selection.selectionScenaryAir = new GameObject("Air");
		selection.selectionBlocksLand = new List<GameObject>();
		selection.selectionBlocksAir = new List<GameObject>();
		for (int i = 0; i < 5; i++)
		{
			selection.selectionBlocksLand.Add(new GameObject("LandBlock" + i));
			selection.selectionBlocksAir.Add(new GameObject("AirBlock" + i));
		}
		manager.SetActive(true);
		Host.Frame();
	}

	private float[] BlocksZ(List<GameObject> blocks)
	{
		return blocks.ConvertAll(delegate(GameObject b) { return b.transform.localPosition.z; }).ToArray();
	}

	[Fact]
	public void TheSelectionScreenScrollsFocusesAndSendsTheChosenRacer()
	{
		using (Stage stage = new Stage())
		{
			Scene(GameEnvironment.Land);
			Assert.False(selection.selectionScenaryAir.activeInHierarchy);
			// Land blocks are spaced 100 apart from -300, and racer 0 has focus.
			Assert.Equal(new float[] { -300f, -200f, -100f, 0f, 100f }, BlocksZ(selection.selectionBlocksLand));
			Assert.Equal(new List<int> { 0 }, focused);

			Host.Frame();
			// One frame moves each block by -0.4, and the block passing -300 wraps to the far end:
			// -300.4 + 500 = 199.6.
			Assert.Equal(new float[] { 199.6f, -200.4f, -100.4f, -0.4f, 99.6f }, BlocksZ(selection.selectionBlocksLand), new FloatComparer());
			EventManager.OnSelectionInputKey(InputAction.Left);
			// Left at racer 0 and the third Right at racer 2 raise no focus event, though the
			// screen event for Player03 is logged twice.
			EventManager.OnSelectionInputKey(InputAction.Right);
			EventManager.OnSelectionInputKey(InputAction.Right);
			EventManager.OnSelectionInputKey(InputAction.Right);
			Assert.Equal(new List<int> { 0, 1, 2 }, focused);
			Assert.Contains("screen MainMenu_Player01\n[Analytics] screen MainMenu_Player02\n[Analytics] screen MainMenu_Player03\n[Analytics] screen MainMenu_Player03\n", stage.Log.ToString());
			Frames(60);
			Assert.True(config.players[0].playerSelection.transform.position.z > 0f);
			Assert.True(RenderSettings.skybox.GetFloat("_Rotation") < -0.5f);

			EventManager.OnClickToPlay();
			// After OnClickToPlay, a Left key is ignored and racer 2 is the one selected.
			EventManager.OnSelectionInputKey(InputAction.Left);
			Frames(120);
			Assert.Equal(new List<int> { 2 }, selected);
			Assert.Equal(new List<int> { 0, 1, 2 }, focused);
			Assert.True(config.players[2].playerSelection.transform.position.z > 10f);

			EventManager.OnStartRace();
			Assert.False(config.players[1].playerSelection.activeInHierarchy);
			EventManager.OnEndRace();
			Assert.True(config.players[1].playerSelection.activeInHierarchy);
			// OnEndRace returns racer 2 to its start, refocuses it and resets the first land block
			// to -300.
			Assert.Equal(new Vector3(8f, 0f, 0f), config.players[2].playerSelection.transform.position);
			Assert.Equal(new List<int> { 0, 1, 2, 2 }, focused);
			Assert.Equal(-300f, selection.selectionBlocksLand[0].transform.localPosition.z);
		}
	}

	private void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Host.Frame();
		}
	}

	[Fact]
	public void InTheAirItShowsTheAirSceneryAndTheFocusedRacerWaitsHalfASecond()
	{
		using (Stage stage = new Stage())
		{
			Scene(GameEnvironment.Air);
			Frames(25);
			// The focused racer 0 is still at z 0 after 25 frames but has moved by 35, while racer
			// 1 is already moving.
			Assert.Equal(0f, config.players[0].playerSelection.transform.position.z);
			Assert.True(config.players[1].playerSelection.transform.position.z > 0f);
			Frames(10);
			Assert.True(config.players[0].playerSelection.transform.position.z > 0f);

			Assert.False(selection.selectionScenaryLand.activeInHierarchy);
			Assert.True(selection.selectionScenaryAir.activeInHierarchy);
			Assert.True(selection.selectionBlocksAir[1].transform.localPosition.z < -200f);
			// In the air only the air blocks scroll; the land blocks stay at 0.
			Assert.Equal(new float[] { 0f, 0f, 0f, 0f, 0f }, BlocksZ(selection.selectionBlocksLand));
		}
	}

	/// <summary>
	/// Lets Assert.Equal compare block positions within 0.001.
	/// </summary>
	private sealed class FloatComparer : IEqualityComparer<float>
	{
		public bool Equals(float a, float b)
		{
			return System.Math.Abs(a - b) < 0.001f;
		}

		/// <summary>
		/// A constant hash keeps values that are equal within the tolerance from landing in
		/// different buckets.
		/// </summary>
		public int GetHashCode(float f)
		{
			return 0;
		}
	}
}
