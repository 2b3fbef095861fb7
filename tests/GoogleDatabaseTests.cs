/*
 * Drives GoogleDatabase against a local service that serves nine worksheets, and checks where each
 * sheet's values land. Targets are the CoreConfig players, upgrades, checkpoints and boss, the
 * main camera's CameraFollow, and the spawn, opponent and XP-level events. The constructor records
 * those events into fields. StartTwice rebuilds the scene on each of its two passes. EditedSheets
 * serves altered copies of the bundled CSV files so that a missing column and unknown rows can be
 * tried.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlleTro;
using UnityEngine;
using Xunit;

public class GoogleDatabaseTests
{
	/// <summary>
	/// The order matters: the missing-column test relies on the sheets after Opponent in this list
	/// not being applied.
	/// </summary>
	private static readonly string[] Sheets = { "Players", "Upgrades", "Checkpoints", "Spawn", "Camera", "Opponent", "LevelsXP", "GeneralConfig", "GameplayEvents" };

	private readonly List<float> loading = new List<float>();
	private List<SpawnObj> spawn;
	private InitializeOpponentEventArgs opponent;
	private List<XPLevel> levels;
	private CoreConfig config;
	private CameraFollow cameraFollow;

	/// <summary>
	/// Subscribes to the events GoogleDatabase raises. opponent and levels stay null unless the
	/// matching event fires, which the missing-column test checks.
	/// </summary>
	public GoogleDatabaseTests()
	{
		EventManager.Loading += delegate(object sender, LoadingEventArgs e) { loading.Add(e.Step); };
		EventManager.InitializeSpawn += delegate(object sender, InitializeSpawnEventArgs e) { spawn = e.Spawn; };
		EventManager.InitializeOpponent += delegate(object sender, InitializeOpponentEventArgs e) { opponent = e; };
		EventManager.InitializeXPLevels += delegate(object sender, InitializeXPLevelsEventArgs e) { levels = e.Levels; };
	}

	/// <summary>Two starts: the first fills the caches from the service, the second applies them.</summary>
	private void StartTwice(Stage stage, string url, float approachingSpeedDec = 0f)
	{
		for (int start = 0; start < 2; start++)
		{
			stage.Restart();
			loading.Clear();
			// Created inactive so the player lists, checkpoint lists and boss value are filled
			// before the component wakes on SetActive.
			GameObject configObject = Stage.Inactive("CoreConfig");
			config = configObject.AddComponent<CoreConfig>();
			// Two entries give the sheets' second player and second checkpoint time a slot, since
			// config.players[1] and both ShotsOff times are read back.
			for (int i = 0; i < 2; i++)
			{
				config.players.Add(new CoreConfig.PlayerData());
				config.checkpointTimes_ShotsOn.Add(0f);
				config.checkpointTimes_ShotsOff.Add(0f);
			}
			config.boss.BossApproachingSpeedDec = approachingSpeedDec;
			configObject.SetActive(true);
			GameObject mainCamera = new GameObject("Main Camera");
			mainCamera.tag = "MainCamera";
			mainCamera.AddComponent<Camera>();
			cameraFollow = mainCamera.AddComponent<CameraFollow>();
			GameObject tuning = Stage.Inactive("TuningSheets");
			GoogleSpreadsheet gss = tuning.AddComponent<GoogleSpreadsheet>();
			gss.webServiceUrl = url;
			gss.spreadsheetId = "RacingTuning";
			gss.worksheetNames.AddRange(Sheets);
			tuning.AddComponent<GoogleDatabase>().realDatabase = gss;
			tuning.SetActive(true);
			// A pass is done when 18 loading steps, twice the nine sheet names, have arrived and
			// nine cache files exist. loading is cleared at the start of each pass, so the count
			// is per pass.
			Assert.True(stage.RunUntil(delegate() { return loading.Count == 18 && Directory.GetFiles(GoogleSpreadsheet.GetTempPath()).Length == 9; }));
		}
	}

	/// <summary>
	/// Copies each bundled RacingTuning file into the user folder, replacing from with to only in
	/// the file whose name without extension equals sheet. Returns that folder for StartService to
	/// serve.
	/// </summary>
	private static string EditedSheets(Stage stage, string sheet, string from, string to)
	{
		string folder = Path.Combine(stage.UserDir, "sheets");
		Directory.CreateDirectory(Path.Combine(folder, "RacingTuning"));
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "sheets", "RacingTuning")))
		{
			string text = File.ReadAllText(file);
			File.WriteAllText(Path.Combine(folder, "RacingTuning", Path.GetFileName(file)), Path.GetFileNameWithoutExtension(file) == sheet ? text.Replace(from, to) : text);
		}
		return folder;
	}

	[Fact]
	public void AppliesEverySheetFromTheCache()
	{
		using (Stage stage = new Stage())
		{
			StartTwice(stage, stage.StartService());

			// The first loading step reports 1/18 of the progress.
			Assert.Equal(1f, loading[0] * 18, 4);
			Assert.Equal(4, config.players[1].hit.upgrade.upgradeableLevels);
			Assert.Equal(44f, config.players[1].speed.speedPlayer_GameDirectionFW);
			Assert.Equal(2f, config.speedUpgrade.levelDeltaSpeedMax);
			Assert.Equal(-0.1f, config.hitUpgrade.levelDeltaDuration);
			Assert.Equal(new float[] { 35f, 30f }, config.checkpointTimes_ShotsOff.ToArray());
			Assert.Equal(30f, cameraFollow.shakeTurboSpeed);
			Assert.Equal(60f, opponent.ChangeLaneDistMax);
			Assert.Equal(XPLevel.Reward.Type.Player, levels[2].reward.type);
			Assert.Equal(6.5f, config.accelOpponentBw_GameDirectionBW);
			Assert.Equal(14f, config.distSlipsteam_GameDirectionBW);
			// The config starts at 0 here, so the sheet's 0.6 is taken; the last test presets 0.9
			// instead.
			Assert.Equal(0.6f, config.boss.BossApproachingSpeedDec);
			Assert.Equal(4f, config.boss.BossReductiveDuration);
			Assert.Equal(new PoolObjType[] { PoolObjType.Opponent, PoolObjType.Checkpoint, PoolObjType.Turbo, PoolObjType.Coin, PoolObjType.Opponent_Slow, PoolObjType.Ramp, PoolObjType.Reductive, PoolObjType.RampCoin, PoolObjType.Boss },
				spawn.ConvertAll(delegate(SpawnObj s) { return s.type; }).ToArray());
			Assert.True(spawn[4].ignore);
			Assert.True(spawn[6].bossBehaviour);
		}
	}

	[Fact]
	public void AMissingColumnStopsEveryLaterSheet()
	{
		using (Stage stage = new Stage())
		{
			// Renames a column in the Opponent sheet. Camera, loaded earlier, still applies.
			// Opponent, LevelsXP, GeneralConfig and GameplayEvents leave their targets untouched.
			StartTwice(stage, stage.StartService(EditedSheets(stage, "Opponent", "change_lane_odds", "lane_odds")));

			Assert.Equal(30f, cameraFollow.shakeTurboSpeed);
			Assert.Null(opponent);
			Assert.Null(levels);
			Assert.Equal(0, config.maxCombos);
			Assert.Equal(0f, config.boss.BossDuration);
		}
	}

	[Fact]
	public void SkipsUnknownRowsAndKeepsALowApproachingSpeed()
	{
		using (Stage stage = new Stage())
		{
			// Before the service starts, Spawn loses its reductive row name, LevelsXP gains two
			// rows, and GameplayEvents lowers 0.6 to 0.3.
			string folder = EditedSheets(stage, "Spawn", "reductive,", "meteor,");
			File.AppendAllText(Path.Combine(folder, "RacingTuning", "LevelsXP.csv"), "gems,4000,5\ncoins,5000,300\n");
			File.WriteAllText(Path.Combine(folder, "RacingTuning", "GameplayEvents.csv"), File.ReadAllText(Path.Combine(folder, "RacingTuning", "GameplayEvents.csv")).Replace(",25,0.6,", ",25,0.3,"));

			StartTwice(stage, stage.StartService(folder), 0.9f);

			Assert.Equal(8, spawn.Count);
			Assert.DoesNotContain(spawn, delegate(SpawnObj s) { return s.type == PoolObjType.Reductive; });
			Assert.Equal(5, levels.Count);
			Assert.Equal(5000f, levels[4].xpRequired);
			// The preset 0.9 stays even though the sheet now says 0.3.
			Assert.Equal(0.9f, config.boss.BossApproachingSpeedDec);
		}
	}
}
