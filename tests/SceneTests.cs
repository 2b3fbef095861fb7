/*
 * Runs sample scene components driven through Host. GoogleSpreadsheetTest logs two sheets
 * pretty-printed. AnimationBlending reacts to Fire1 and to SendMessage names. JSUseExample
 * connects on a click, and InitializeParseInEditor registers itself on Awake.
 */
using AlleTro;
using StandIn;
using UnityEngine;
using Xunit;

public class SceneTests
{
	[Fact]
	public void GoogleSpreadsheetTestLogsBothSpreadsheetsPrettyPrinted()
	{
		using (Stage stage = new Stage())
		{
			string url = stage.StartService();
			GameObject sheets = Stage.Inactive("gss1");
			GoogleSpreadsheet gss1 = sheets.AddComponent<GoogleSpreadsheet>();
			gss1.webServiceUrl = url;
			gss1.spreadsheetId = "TestSpreadsheet";
			gss1.worksheetName = "Leaf1";
			sheets.SetActive(true);
			new GameObject("Test").AddComponent<GoogleSpreadsheetTest>().gss1 = gss1;

			// Waits until both labels appear; gss2-nocache is logged even though only gss1 is set
			// up here.
			Assert.True(stage.RunUntil(delegate() { return stage.Log.ToString().Contains("gss1:") && stage.Log.ToString().Contains("gss2-nocache:"); }));
			Assert.Contains("gss1:\n[\n\t{\n\t\t\"name\": \"Red Comet\",", stage.Log.ToString());
			Assert.Contains("gss2-nocache:\n[\n\t{\n\t\t\"level\": 1,", stage.Log.ToString());
		}
	}

	[Fact]
	public void AnimationBlendingCrossFadesOnFire1AndBlendsOnMessages()
	{
		using (Stage stage = new Stage())
		{
			GameObject fish = Stage.Inactive("Fish");
			Animation animation = fish.AddComponent<Animation>();
			AnimationBlending blending = fish.AddComponent<AnimationBlending>();
			blending.Anims = new AnimationClip[4];
			string[] names = { "swim", "eat", "a1", "a2", "a3" };
			for (int i = 0; i < names.Length; i++)
			{
				AnimationClip clip = new AnimationClip();
				animation.AddClip(clip, names[i]);
				// Math.Max sends both swim and eat to slot 0, so eat ends up there and slots 1 to
				// 3 hold a1, a2 and a3. The SwitchN messages below address these slots by number.
				blending.Anims[System.Math.Max(0, i - 1)] = clip;
			}
			blending.fadeTime = 0.25f;
			fish.SetActive(true);

			Host.Frame();
			// Holding Fire1 cross-fades to eat and releasing it cross-fades back to swim, each
			// over 1 s, unlike the 0.25 s fadeTime that the Switch messages use.
			Host.Press("Fire1");
			Host.Frame();
			Host.Frame();
			Host.Release("Fire1");
			Host.Frame();
			Host.Send("Fish", "Switch1toPlay");
			Host.Send("Fish", "Switch3toPlay");
			Host.Send("Fish", "Switch2toStop");

			Assert.Equal(new string[] {
				"[Animation Fish] plays swim (swim→1)",
				"[Animation Fish] cross-fades to eat over 1 s (swim→0, eat→1)",
				"[Animation Fish] cross-fades to swim over 1 s (swim→1, eat→0)",
				"[Animation Fish] blends a1 to weight 1 over 0.25 s (swim→1, eat→0, a1→1)",
				"[Animation Fish] blends a3 to weight 1 over 0.25 s (swim→1, eat→0, a1→1, a3→1)",
				"[Animation Fish] blends a2 to weight 0 over 0.25 s (swim→1, eat→0, a1→1, a3→1, a2→0)" },
				stage.Log.ToString().TrimEnd().Split('\n'));
		}
	}

	[Fact]
	public void JSUseExampleConnectsThroughTheHelper()
	{
		using (Stage stage = new Stage())
		{
			GameObject playGames = Stage.Inactive("PlayGames");
			playGames.AddComponent<JSUseExample>();
			playGames.AddComponent<CSharpAPIHelper>();
			playGames.SetActive(true);

			// A click at x 300 connects nothing. A click at x 20 connects, and the
			// PlayerDisconected message then logs the second line.
			Host.Click(300, 80);
			Host.Frame();
			Assert.DoesNotContain("Connected", stage.Log.ToString());
			Host.Click(20, 80);
			Host.Frame();
			Host.Send("PlayGames", "PlayerDisconected");

			Assert.Equal("Player Connected Event received\nPlayer Disconected Event received\n", stage.Log.ToString());
		}
	}

	[Fact]
	public void InitializeParseInEditorBecomesTheInstanceOnAwake()
	{
		using (Stage stage = new Stage())
		{
			// Awake alone is enough to set Instance.
			InitializeParseInEditor parse = new GameObject("Parse").AddComponent<InitializeParseInEditor>();

			Assert.Same(parse, InitializeParseInEditor.Instance);
		}
	}
}
