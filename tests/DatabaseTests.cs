/*
 * Checks the saved flags of Database. The Install analytics event is logged once, even when a
 * second Database starts after a restart. A saved finished tutorial suppresses that event. Player
 * unlocks and upgrade levels follow the CoreConfig player list, and the reset calls clear them.
 */
using System.Text.RegularExpressions;
using StandIn;
using UnityEngine;
using Xunit;

public class DatabaseTests
{
	private const string Install = "[Analytics] event Install/_/_";

	[Fact]
	public void InstallIsLoggedOnceAcrossARestart()
	{
		using (Stage stage = new Stage())
		{
			new GameObject("Database").AddComponent<Database>();
			Host.Quit();

			// State saved before Restart is still read by the second Database, so it must not log
			// Install again.
			stage.Restart();
			new GameObject("Database").AddComponent<Database>();

			Assert.Single(Regex.Matches(stage.Log.ToString(), Regex.Escape(Install)));
		}
	}

	[Fact]
	public void APlayerWhoDidTheTutorialIsNoNewInstall()
	{
		using (Stage stage = new Stage())
		{
			// This is saved before any Database exists, so the new one already sees a returning
			// player.
			Database.SaveTutorialDone(true);

			new GameObject("Database").AddComponent<Database>();

			Assert.DoesNotContain(Install, stage.Log.ToString());
			Assert.False(Database.IsFirstInstalation());
			Assert.True(Database.IsFirstRaceDone());
		}
	}

	[Fact]
	public void PlayersAndUpgradesFollowCoreConfig()
	{
		using (Stage stage = new Stage())
		{
			CoreConfig config = new GameObject("CoreConfig").AddComponent<CoreConfig>();
			config.players.Add(new CoreConfig.PlayerData());
			config.players.Add(new CoreConfig.PlayerData());
			Database.SaveUnlockPlayer(0, true);
			Assert.False(Database.AllPlayersBought());
			Database.SaveUnlockPlayer(1, true);
			Assert.True(Database.AllPlayersBought());
			Database.SaveSpeedUpgradedLevels(1, 3);
			Database.SaveHitUpgradedLevels(1, 2);

			Database.ResetPlayers();
			Database.ResetUpgrades();

			Assert.False(Database.LoadUnlockPlayer(1));
			Assert.Equal(0, Database.LoadSpeedUpgradedLevels(1));
			Assert.Equal(0, Database.LoadHitUpgradedLevels(1));
		}
	}
}
