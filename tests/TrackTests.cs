/*
 * Exercises track building. Pooled blocks per theme are handed out and taken back through
 * EventManager calls. TrackManager lays blocks ahead of a Player, recycles those left behind and
 * frees all of them when the race ends. Helpers build inactive prefabs with a TrackRandomMaterial,
 * themes that list prefabs with a track ID and pool size, a CoreConfig with the game module, and a
 * TrackGenerator. Each test runs in its own Stage, so every scene starts empty.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class TrackTests
{
	private static GameObject Prefab(string name, params Material[] materials)
	{
		GameObject prefab = Stage.Inactive(name);
		TrackRandomMaterial random = prefab.AddComponent<TrackRandomMaterial>();
		random.rendererRandom = prefab.AddComponent<MeshRenderer>();
		random.materials = materials;
		return prefab;
	}

	private static TrackGenerator.ThemeData Theme(ThemeId id, params TrackGenerator.ThemeData.PrefabData[] prefabs)
	{
		TrackGenerator.ThemeData theme = new TrackGenerator.ThemeData();
		theme.themeID = id;
		theme.prefabs = new List<TrackGenerator.ThemeData.PrefabData>(prefabs);
		return theme;
	}

	private static TrackGenerator.ThemeData.PrefabData Block(GameObject prefab, int trackID, int amount)
	{
		TrackGenerator.ThemeData.PrefabData data = new TrackGenerator.ThemeData.PrefabData();
		data.prefab = prefab;
		data.trackID = trackID;
		data.amount = amount;
		return data;
	}

	private static CoreConfig Config(GameModules modules)
	{
		CoreConfig config = new GameObject("CoreConfig").AddComponent<CoreConfig>();
		config.gameModules = modules;
		return config;
	}

	private static void Generator(params TrackGenerator.ThemeData[] themes)
	{
		// Setting themeList before SetActive(true) puts the list in place before the generator's
		// Awake runs, since Unity calls Awake when the object is activated.
		GameObject generator = Stage.Inactive("TrackGenerator");
		generator.AddComponent<TrackGenerator>().themeList = new List<TrackGenerator.ThemeData>(themes);
		generator.SetActive(true);
	}

	[Fact]
	public void PoolsAnswerFreeBlocksAndGrowWhenExhausted()
	{
		using (Stage stage = new Stage())
		{
			Config(GameModules.Loop);
			// Pool names count across a theme's prefabs. City holds Straight at indexes 0 and 1
			// and Curve at 2, so its one Curve is City[2]_Curve. A pool that runs dry grows a new
			// copy, City[3]_Curve. Desert has no prefabs.
			Generator(Theme(ThemeId.City, Block(Prefab("Straight"), 0, 2), Block(Prefab("Curve"), 1, 1)), Theme(ThemeId.Desert));

			Block first = EventManager.OnAskForFreeBlock(ThemeId.City, 1).Obj;
			EventManager.OnPlaceBlock(first);
			Block grown = EventManager.OnAskForFreeBlock(ThemeId.City, 1).Obj;
			EventManager.OnPlaceBlock(grown);
			// A released block is deactivated, moved to z -1000 and marked free, and the next
			// request for track 1 returns that same block.
			EventManager.OnReleaseBlock(first);

			Assert.Equal("City[2]_Curve", first.Obj.name);
			Assert.False(first.Obj.activeInHierarchy);
			Assert.Equal(-1000f, first.Obj.transform.position.z);
			Assert.Equal("City[3]_Curve", grown.Obj.name);
			Assert.False(grown.Free);
			Assert.True(first.Free);
			Assert.Same(first, EventManager.OnAskForFreeBlock(ThemeId.City, 1).Obj);
			Assert.Equal("City[0]_Straight", EventManager.OnAskForFreeBlock(ThemeId.City, 0).Obj.Obj.name);
			// A theme without prefabs answers with a null block rather than failing.
			Assert.Null(EventManager.OnAskForFreeBlock(ThemeId.Desert, 0).Obj);
		}
	}

	[Fact]
	public void TheTrackLaysRecyclesAndFreesBlocks()
	{
		using (Stage stage = new Stage())
		{
			Config(GameModules.Endless).gameEnvironment = GameEnvironment.Land;
			Material red = new Material();
			Material blue = new Material();
			Generator(Theme(ThemeId.City, Block(Prefab("Road", red, blue), 0, 3), Block(Prefab("Bridge", red, blue), 1, 1)), Theme(ThemeId.Desert, Block(Prefab("Dune", red), 0, 3)));
			GameObject player = new GameObject("Player");
			player.AddComponent<BoxCollider>();
			player.AddComponent<Player>();
			new GameObject("TrackManager").AddComponent<TrackManager>();
			List<Block> placed = new List<Block>();
			List<Block> released = new List<Block>();
			List<int> asked = new List<int>();
			// These listeners record, in order, each request, placement and release that the
			// TrackManager makes.
			EventManager.AskForFreeBlock += delegate(object sender, AskForFreeBlockEventArgs e) { asked.Add(e.TrackID); };
			EventManager.PlaceBlock += delegate(object sender, PlaceBlockEventArgs e) { placed.Add(e.Block); };
			EventManager.ReleaseBlock += delegate(object sender, ReleaseBlockEventArgs e) { released.Add(e.Block); };
			GameplayData.ThemeIni = ThemeId.City;
			GameplayData.GameplayState = Gameplay.State.Racing;

			EventManager.OnStartRace();
			// Starting the race lays three blocks 100 apart, asking for track IDs 0, 1, 0. Each
			// block is active and shows one of its prefab's materials.
			Assert.Equal(new float[] { 0f, 100f, 200f }, placed.ConvertAll(delegate(Block b) { return b.Obj.transform.position.z; }).ToArray());
			Assert.Equal(new int[] { 0, 1, 0 }, asked.ToArray());
			Assert.True(placed.TrueForAll(delegate(Block b) { Material m = b.Obj.GetComponent<MeshRenderer>().sharedMaterial; return b.Obj.activeInHierarchy && (m == red || m == blue); }));
			// At z 120 nothing is released after two frames, but at 121 the first block is, so the
			// release point lies between the two.
			player.transform.position = new Vector3(0f, 0f, 120f);
			Host.Frame();
			Host.Frame();
			Assert.Empty(released);
			player.transform.position = new Vector3(0f, 0f, 121f);
			// After the theme change the next block comes from Desert: the fourth lands at z 300
			// with Desert's theme ID.
			EventManager.OnChangeTheme();
			Host.Frame();
			Host.Frame();

			Assert.Equal(4, placed.Count);
			Assert.Equal(300f, placed[3].Obj.transform.position.z);
			Assert.Equal(ThemeId.Desert, placed[3].ThemeID);
			Assert.Same(placed[0], released[0]);
			Assert.False(placed[0].Obj.activeInHierarchy);
			// Ending the race releases all four blocks, leaving each one free, inactive and at z
			// -1000.
			EventManager.OnEndRace();
			Assert.Equal(4, released.Count);
			Assert.True(placed.TrueForAll(delegate(Block b) { return b.Free && !b.Obj.activeInHierarchy && b.Obj.transform.position.z == -1000f; }));
		}
	}

	[Fact]
	public void WithNoFreeBlockTheTrackKeepsItsPieces()
	{
		using (Stage stage = new Stage())
		{
			Config(GameModules.Endless);
			// Desert has no prefabs, so after the theme change no free block can be had. The track
			// is then expected to release nothing, even with the player far past every block at z
			// 500.
			Generator(Theme(ThemeId.City, Block(Prefab("Road", new Material()), 0, 3)), Theme(ThemeId.Desert));
			GameObject player = new GameObject("Player");
			player.AddComponent<BoxCollider>();
			player.AddComponent<Player>();
			new GameObject("TrackManager").AddComponent<TrackManager>();
			int released = 0;
			EventManager.ReleaseBlock += delegate(object sender, ReleaseBlockEventArgs e) { released++; };
			GameplayData.ThemeIni = ThemeId.City;
			GameplayData.GameplayState = Gameplay.State.Racing;

			EventManager.OnStartRace();
			EventManager.OnChangeTheme();
			player.transform.position = new Vector3(0f, 0f, 500f);
			Host.Frame();
			Host.Frame();

			Assert.Equal(0, released);
		}
	}

	[Fact]
	public void InTheAirTheRandomMaterialHidesTheRenderer()
	{
		using (Stage stage = new Stage())
		{
			// In the Air environment, SetMaterial is expected to switch the renderer off.
			Config(GameModules.Loop).gameEnvironment = GameEnvironment.Air;
			TrackRandomMaterial random = Prefab("Cloud", new Material()).GetComponent<TrackRandomMaterial>();

			random.SetMaterial();

			Assert.False(random.rendererRandom.enabled);
		}
	}
}
