using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AlleTro;
using StandIn;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh scene in the engine stand-in for one test: its own user folder, the log captured, and
/// the spreadsheet service stand-in on a free port when asked for.
/// </summary>
public sealed class Stage : IDisposable
{
	public readonly StringWriter Log = new StringWriter();
	public readonly string UserDir = Path.Combine(Path.GetTempPath(), "racing-tests-" + Guid.NewGuid().ToString("N"));
	public SheetService Service;
	private readonly TextWriter console = Console.Out;

	public Stage()
	{
		Host.Reset();
		Host.SetDataFolders(Path.Combine(UserDir, "Data"), UserDir);
		Console.SetOut(Log);
	}

	/// <summary>A new start of the game on this machine: a new scene, the saved preferences read back.</summary>
	public void Restart()
	{
		Host.Reset();
		Host.SetDataFolders(Path.Combine(UserDir, "Data"), UserDir);
	}

	public string StartService(string dataFolder = null)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Service = new SheetService(dataFolder ?? Path.Combine(AppContext.BaseDirectory, "sheets"), GoogleSpreadsheet.PASSWORD, port);
		Service.Start();
		Environment.SetEnvironmentVariable("STANDIN_WWW_HOST", "http://127.0.0.1:" + port);
		return Service.Url;
	}

	public static GameObject Inactive(string name)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		return gameObject;
	}

	/// <summary>Runs frames until the condition holds; false if it never does within the limit.</summary>
	public bool RunUntil(Func<bool> condition, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames && !condition(); i++)
		{
			Host.Frame();
			Thread.Sleep(5);
		}
		return condition();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Environment.SetEnvironmentVariable("STANDIN_WWW_HOST", null);
		if (Service != null)
		{
			Service.Stop();
		}
		Directory.Delete(UserDir, true);
	}
}
