/*
 * Exercises GoogleSpreadsheet's fetch-and-cache cycle against a local service. A download writes a
 * per-worksheet cache file and a refresh-date PlayerPrefs key, and a fresh cache answers GetData
 * at once. A forced refresh falls back to the cache when the service errors or answers something
 * other than an array. With no cache, the error callback runs instead. Sheets builds an inactive
 * component named gss1 so its fields are set before it wakes, and GetData pumps frames until the
 * callback fires.
 */
using System.IO;
using AlleTro;
using NiceJson;
using UnityEngine;
using Xunit;

public class GoogleSpreadsheetTests
{
	private static GoogleSpreadsheet Sheets(string url, string spreadsheetId = "TestSpreadsheet")
	{
		GameObject gameObject = Stage.Inactive("gss1");
		GoogleSpreadsheet gss = gameObject.AddComponent<GoogleSpreadsheet>();
		gss.webServiceUrl = url;
		gss.spreadsheetId = spreadsheetId;
		gss.worksheetName = "Leaf1";
		gameObject.SetActive(true);
		return gss;
	}

	/// <summary>GetData, run until the callback has the sheet.</summary>
	private static JsonArray GetData(Stage stage, GoogleSpreadsheet gss)
	{
		JsonArray data = null;
		gss.GetData(delegate(JsonArray jsonArray) { data = jsonArray; });
		Assert.True(stage.RunUntil(delegate() { return data != null; }));
		return data;
	}

	/// <summary>
	/// The cache path joins the GameObject name and the worksheet, e.g. gss1_Leaf1.dat under
	/// GetTempPath.
	/// </summary>
	private static string CacheFile(string worksheet)
	{
		return Path.Combine(GoogleSpreadsheet.GetTempPath(), "gss1_" + worksheet + ".dat");
	}

	[Fact]
	public void DownloadsTheSheetAndCachesIt()
	{
		using (Stage stage = new Stage())
		{
			GoogleSpreadsheet gss = Sheets(stage.StartService());

			JsonArray data = GetData(stage, gss);

			Assert.Equal("Red Comet", data[0]["name"].ToString());
			Assert.Equal(9f, (float)data[1]["speed"]);
			Assert.True(File.Exists(CacheFile("Leaf1")));
			// The refresh-date key combines the worksheet, the app version and the suffix
			// constant.
			Assert.True(PlayerPrefs.HasKey("Leaf1_" + Application.version + "_" + GoogleSpreadsheet.LAST_REFRESH_DATE_SUFFIX_KEY));
			Assert.Equal(data.ToJsonString(), gss.GetOfflineData().ToJsonString());
		}
	}

	[Fact]
	public void AFreshCacheAnswersWithoutTheServer()
	{
		using (Stage stage = new Stage())
		{
			GoogleSpreadsheet gss = Sheets(stage.StartService());
			GetData(stage, gss);
			stage.Service.Stop();
			JsonArray data = null;

			// There is no RunUntil here: data is checked right after the call, so a fresh cache
			// answers synchronously while the service is stopped.
			gss.GetData(delegate(JsonArray jsonArray) { data = jsonArray; });

			Assert.NotNull(data);
			Assert.Equal(2, data.Count);
		}
	}

	[Fact]
	public void FallsBackToTheCacheWhenTheServerFailsOrAnswersNoArray()
	{
		using (Stage stage = new Stage())
		{
			GoogleSpreadsheet gss = Sheets(stage.StartService());
			GetData(stage, gss);
			// ALWAYS sends each later GetData to the service despite the fresh cache.
			gss.refreshDataFrequency = (int)GoogleSpreadsheet.RefreshFrequency.ALWAYS;

			gss.spreadsheetId = "NoSuchSpreadsheet";
			GetData(stage, gss);
			stage.Service.Stop();
			// The unreachable service still yields the first download's rows from the cache.
			JsonArray unreachable = GetData(stage, gss);

			Assert.Contains("The json format is not a Json Array : {\"error\"", stage.Log.ToString());
			Assert.Contains("Connection error", stage.Log.ToString());
			Assert.Equal("Red Comet", unreachable[0]["name"].ToString());
		}
	}

	[Fact]
	public void WithNoCacheAFailureCallsTheErrorCallback()
	{
		using (Stage stage = new Stage())
		{
			GoogleSpreadsheet gss = Sheets(stage.StartService());
			stage.Service.Stop();
			bool failed = false;

			// A null success callback is passed; only the error callback is watched.
			gss.GetData(null, delegate() { failed = true; });

			Assert.True(stage.RunUntil(delegate() { return failed; }));
			Assert.Null(gss.GetOfflineData());
		}
	}

	[Fact]
	public void DeleteDataDropsTheCacheSoTheNextGetDownloads()
	{
		using (Stage stage = new Stage())
		{
			GoogleSpreadsheet gss = Sheets(stage.StartService());
			GetData(stage, gss);

			gss.DeleteData();

			Assert.False(File.Exists(CacheFile("Leaf1")));
			Assert.Null(gss.GetOfflineData());
			Assert.Equal(2, GetData(stage, gss).Count);
		}
	}

	[Fact]
	public void GetInstanceFindsOrCreatesTheNamedSpreadsheet()
	{
		using (Stage stage = new Stage())
		{
			GoogleSpreadsheet existing = Sheets("http://unused");
			GoogleSpreadsheet created = GoogleSpreadsheet.GetInstance("Other");

			Assert.Same(existing, GoogleSpreadsheet.GetInstance("gss1"));
			Assert.Same(created, GameObject.Find("Other").GetComponent<GoogleSpreadsheet>());
			// Setting worksheetName twice leaves only the last name in worksheetNames, so the
			// setter replaces the list rather than appending.
			created.worksheetName = "Leaf2";
			created.worksheetName = "Leaf3";
			Assert.Equal(new string[] { "Leaf3" }, created.worksheetNames.ToArray());
		}
	}
}
