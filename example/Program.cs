// The example: builds the scene in code (the objects and the values an inspector would hold),
// starts the spreadsheet service stand-in, and runs frames in real time (about 60 a second) while
// it turns typed lines into the engine's input (quit, or the end of input, runs one last frame so
// that what was typed before it takes effect):
//   wait N | press NAME | release NAME | click X Y | send OBJECT MESSAGE | quit
// and, in place of the rest of the game, which raises the events and keeps the race state:
//   event NAME [ARG ...] | set NAME VALUE | get NAME | move OBJECT X Y Z | show OBJECT | where OBJECT
// Each game event is printed as it is raised, with the values its args carry.
// Settings: SHEETS_PORT (the service's port, 8765), GAME_USER_DIR (saved preferences and cache).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using AlleTro;
using StandIn;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// SHEETS_PORT must be a decimal integer: the same string becomes the service's listening
		// port through int.Parse and the port in the default STANDIN_WWW_HOST, so the two agree
		// unless that variable is already set.
		string port = Environment.GetEnvironmentVariable("SHEETS_PORT") ?? "8765";
		string userDir = Environment.GetEnvironmentVariable("GAME_USER_DIR") ?? Path.Combine(Path.GetTempPath(), "racing-example");
		if (Environment.GetEnvironmentVariable("STANDIN_WWW_HOST") == null)
		{
			Environment.SetEnvironmentVariable("STANDIN_WWW_HOST", "http://127.0.0.1:" + port);
		}
		// The service serves the sheets folder beside the program and is started before
		// BuildScene, which hands its Url to both spreadsheet components.
		SheetService service = new SheetService(Path.Combine(AppContext.BaseDirectory, "sheets"), GoogleSpreadsheet.PASSWORD, int.Parse(port));
		service.Start();

		// Set before BuildScene, so any component that reads the folders or screen size when its
		// object is activated already sees these values.
		Host.SetDataFolders(Path.Combine(AppContext.BaseDirectory, "Data"), userDir);
		Host.SetScreen(1280, 720);
		BuildScene(service.Url);
		// Subscribed after BuildScene, so the printer runs after the handlers the scene has added
		// by then; handlers added later, e.g. by an object activated with show, run after it.
		PrintEvents();
		// Run returns only once a quit command or the end of input has been handled; the engine is
		// then shut down before the service is stopped.
		Run();

		Host.Quit();
		service.Stop();
	}

	private static void BuildScene(string serviceUrl)
	{
		// Created inactive so its lists are filled before activation runs Awake, which makes this
		// component CoreConfig.Instance; Inactive is used the same way for every object whose
		// fields must be set first.
		GameObject config = Inactive("CoreConfig");
		CoreConfig coreConfig = config.AddComponent<CoreConfig>();
		// Two players, their selection models at x = i * 4 - 2, so x = -2 for player 0 and x = 2
		// for player 1.
		for (int i = 0; i < 2; i++)
		{
			CoreConfig.PlayerData player = new CoreConfig.PlayerData();
			player.playerSelection = new GameObject("PlayerSelection" + i);
			player.iniSelectionPosition = new Vector3(i * 4f - 2f, 0f, 0f);
			coreConfig.players.Add(player);
		}
		for (int i = 0; i < 4; i++)
		{
			coreConfig.checkpointTimes_ShotsOn.Add(30f);
			coreConfig.checkpointTimes_ShotsOff.Add(30f);
		}
		config.SetActive(true);

		GameObject mainCamera = new GameObject("Main Camera");
		// The MainCamera tag is what Camera.main looks for.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		CameraFollow cameraFollow = mainCamera.AddComponent<CameraFollow>();
		// Culling mask 1 selects only layer 0, the Default layer, so the UI layer is left to the
		// UI camera below.
		mainCamera.GetComponent<Camera>().cullingMask = 1;
		GameObject uiCamera = new GameObject("UI Camera");
		uiCamera.AddComponent<Camera>().cullingMask = 1 << LayerMask.NameToLayer("UI");

		GameObject boss = new GameObject("Boss");
		// BossEventController subscribes to StartGame in OnEnable; this boss object is what it
		// passes to OnSpawnBoss when its event begins.
		new GameObject("BossEvent").AddComponent<BossEventController>().boss = boss;
		GameObject bossText = Inactive("BossFloatingText");
		bossText.layer = LayerMask.NameToLayer("UI");
		bossText.AddComponent<UILabel>().text = "BOSS";
		bossText.AddComponent<BossFloatingText>().worldCamera = mainCamera.GetComponent<Camera>();
		bossText.SetActive(true);
		GameObject bossReward = Inactive("BossReward");
		bossReward.AddComponent<UILabel>();
		bossReward.AddComponent<UIBossReward>();
		bossReward.SetActive(true);
		GameObject bossTimeBar = Inactive("BossTimeBar");
		bossTimeBar.AddComponent<UISprite>();
		bossTimeBar.AddComponent<UIBossTimeBar>();
		bossTimeBar.SetActive(true);

		GameObject player0 = Inactive("Player");
		// The player and the opponents share a 2 by 1.5 by 4 box collider and differ by layer.
		player0.layer = LayerMask.NameToLayer("Player");
		player0.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
		player0.AddComponent<Player>();
		player0.SetActive(true);

		new GameObject("Database").AddComponent<Database>();

		BuildItems();
		BuildUI();

		new GameObject("Tutorial").AddComponent<Tutorial>();
		for (int i = 0; i < 3; i++)
		{
			GameObject opponent = new GameObject("Opponent" + i);
			opponent.layer = LayerMask.NameToLayer("Opponent");
			opponent.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
			// One opponent per lane, 30 apart: i = 0, 1, 2 gives x = -LaneWidth, 0, +LaneWidth and
			// z = 40, 70, 100.
			opponent.transform.position = new Vector3((i - 1) * LaneManager.LaneWidth, 0f, 40f + i * 30f);
		}

		RenderSettings.skybox = new Material();
		GameObject selectionObject = Inactive("SelectionManager");
		SelectionManager selection = selectionObject.AddComponent<SelectionManager>();
		selection.selectionScenaryLand = new GameObject("SelectionLand");
		selection.selectionScenaryAir = new GameObject("SelectionAir");
		selection.selectionBlocksLand = new List<GameObject>();
		selection.selectionBlocksAir = new List<GameObject>();
		// Each scenery gets four child blocks, and each block is also added to the matching list,
		// so list index i is the block named with i.
		for (int i = 0; i < 4; i++)
		{
			GameObject landBlock = new GameObject("SelectionLandBlock" + i);
			landBlock.transform.parent = selection.selectionScenaryLand.transform;
			selection.selectionBlocksLand.Add(landBlock);
			GameObject airBlock = new GameObject("SelectionAirBlock" + i);
			airBlock.transform.parent = selection.selectionScenaryAir.transform;
			selection.selectionBlocksAir.Add(airBlock);
		}
		selectionObject.SetActive(true);

		// Both materials are shared by all four prefabs' TrackRandomMaterial components.
		Material[] roadMaterials = { new Material(), new Material() };
		GameObject track = Inactive("TrackGenerator");
		TrackGenerator generator = track.AddComponent<TrackGenerator>();
		generator.themeList = new List<TrackGenerator.ThemeData>();
		// Two themes with two prefabs each, trackID 0 and 1 with amount 3, named from the enum,
		// e.g. CityBlock0 and DesertBlock1.
		foreach (ThemeId themeId in new ThemeId[] { ThemeId.City, ThemeId.Desert })
		{
			TrackGenerator.ThemeData theme = new TrackGenerator.ThemeData();
			theme.themeID = themeId;
			theme.prefabs = new List<TrackGenerator.ThemeData.PrefabData>();
			for (int trackID = 0; trackID < 2; trackID++)
			{
				// A blank placeholder model: a renderer and its random material.
				GameObject prefab = Inactive(themeId + "Block" + trackID);
				// The prefab is never activated, so it stays inactive and can be found by name
				// only through FindAny, not GameObject.Find.
				TrackRandomMaterial randomMaterial = prefab.AddComponent<TrackRandomMaterial>();
				randomMaterial.rendererRandom = prefab.AddComponent<MeshRenderer>();
				randomMaterial.materials = roadMaterials;
				TrackGenerator.ThemeData.PrefabData prefabData = new TrackGenerator.ThemeData.PrefabData();
				prefabData.prefab = prefab;
				prefabData.trackID = trackID;
				prefabData.amount = 3;
				theme.prefabs.Add(prefabData);
			}
			generator.themeList.Add(theme);
		}
		// TrackManager is added while the object is still inactive, so neither component awakes
		// until the object is activated.
		track.AddComponent<TrackManager>();
		track.SetActive(true);

		// The loading steps are summed and the tuned values logged once the total passes 0.999,
		// which allows for float rounding, e.g. ten steps of 0.1 may sum to just under 1; every
		// later step logs again.
		float loaded = 0f;
		EventManager.Loading += delegate(object sender, LoadingEventArgs e)
		{
			loaded += e.Step;
			if (loaded > 0.999f)
			{
				Debug.Log("[Example] loaded: player 0 forward speed " + coreConfig.players[0].speed.speedPlayer_GameDirectionFW + ", camera fov " + cameraFollow.fovDefault + ", boss duration " + coreConfig.boss.BossDuration);
			}
		};
		EventManager.InitializeSpawn += delegate(object sender, InitializeSpawnEventArgs e)
		{
			Debug.Log("[Example] spawn list of " + e.Spawn.Count);
		};
		// The nine names are the worksheets fetched from RacingTuning; GoogleDatabase gets this
		// component as its source before either is activated.
		GameObject tuning = Inactive("TuningSheets");
		GoogleSpreadsheet tuningSheets = tuning.AddComponent<GoogleSpreadsheet>();
		tuningSheets.webServiceUrl = serviceUrl;
		tuningSheets.spreadsheetId = "RacingTuning";
		tuningSheets.worksheetNames.AddRange(new string[] { "Players", "Upgrades", "Checkpoints", "Spawn", "Camera", "Opponent", "LevelsXP", "GeneralConfig", "GameplayEvents" });
		tuning.AddComponent<GoogleDatabase>().realDatabase = tuningSheets;
		tuning.SetActive(true);

		// A second spreadsheet with a single worksheet, handed to GoogleSpreadsheetTest below.
		GameObject sheets = Inactive("gss1");
		GoogleSpreadsheet gss1 = sheets.AddComponent<GoogleSpreadsheet>();
		gss1.webServiceUrl = serviceUrl;
		gss1.spreadsheetId = "TestSpreadsheet";
		gss1.worksheetNames.Add("Leaf1");
		sheets.SetActive(true);

		GameObject test = Inactive("GoogleSpreadsheetTest");
		test.AddComponent<GoogleSpreadsheetTest>().gss1 = gss1;
		test.SetActive(true);

		GameObject fish = Inactive("Fish");
		Animation animation = fish.AddComponent<Animation>();
		AnimationBlending blending = fish.AddComponent<AnimationBlending>();
		// Five clips are added to the Animation but Anims holds four: every clip except eat (i =
		// 1), shifted down past it, so Anims is swim, dive, turn, roll at 0 to 3.
		blending.Anims = new AnimationClip[4];
		string[] clips = { "swim", "eat", "dive", "turn", "roll" };
		for (int i = 0; i < clips.Length; i++)
		{
			AnimationClip clip = new AnimationClip();
			animation.AddClip(clip, clips[i]);
			if (i != 1)
			{
				blending.Anims[i == 0 ? 0 : i - 1] = clip;
			}
		}
		blending.fadeTime = 0.5f;
		fish.SetActive(true);

		GameObject playGames = Inactive("PlayGames");
		playGames.AddComponent<JSUseExample>();
		playGames.AddComponent<CSharpAPIHelper>();
		playGames.SetActive(true);

		new GameObject("Parse").AddComponent<InitializeParseInEditor>();
	}

	/// <summary>One of each track item, with the parts each needs.</summary>
	private static void BuildItems()
	{
		new GameObject("Traffic").AddComponent<ItemKinematics>();

		// ReductiveItem sits two levels under Reductive and gets its renderer, material and
		// ReductiveTake clip before it is activated.
		GameObject reductive = new GameObject("Reductive");
		GameObject reductiveModel = new GameObject("ReductiveModel");
		reductiveModel.transform.parent = reductive.transform;
		GameObject reductiveItem = Inactive("ReductiveItem");
		reductiveItem.transform.parent = reductiveModel.transform;
		reductiveItem.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		reductiveItem.AddComponent<Animation>().AddClip(new AnimationClip(), "ReductiveTake");
		ItemReductive itemReductive = reductiveItem.AddComponent<ItemReductive>();
		itemReductive.goodColor = Color.green;
		itemReductive.evilColor = Color.red;
		reductiveItem.SetActive(true);

		GameObject slipstream = Inactive("Slipstream");
		slipstream.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		Animation slipstreamAnimation = slipstream.AddComponent<Animation>();
		// One clip for each game direction, forward and backward, named as the item component
		// expects them.
		slipstreamAnimation.AddClip(new AnimationClip(), "ItemSlipsteam_GameDirectionFW");
		slipstreamAnimation.AddClip(new AnimationClip(), "ItemSlipsteam_GameDirectionBW");
		ItemSlipsteam itemSlipsteam = slipstream.AddComponent<ItemSlipsteam>();
		itemSlipsteam.enabledColor = Color.green;
		itemSlipsteam.disabledColor = Color.red;
		slipstream.SetActive(true);

		GameObject coin = new GameObject("Coin");
		coin.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		coin.AddComponent<CoinTrigger>();
		coin.AddComponent<ItemRotate>();
		// Coin, ramp and checkpoint lie ahead on z at 60, 200 and 600; the checkpoint's collider
		// is 15 wide and 5 high.
		coin.transform.position = new Vector3(0f, 0f, 60f);
		GameObject checkpoint = new GameObject("Checkpoint");
		checkpoint.AddComponent<BoxCollider>().size = new Vector3(15f, 5f, 1f);
		checkpoint.AddComponent<CheckpointTrigger>();
		checkpoint.transform.position = new Vector3(0f, 0f, 600f);
		GameObject ramp = new GameObject("Ramp");
		ramp.AddComponent<BoxCollider>().size = new Vector3(3f, 1f, 10f);
		ramp.AddComponent<Ramp>();
		ramp.transform.position = new Vector3(0f, 0f, 200f);
		GameObject tree = Inactive("Tree");
		// The offset from the player, -10 on x and 80 on z, is set before activation.
		tree.AddComponent<AtrezoFollow>().posFromPlayer = new Vector3(-10f, 0f, 80f);
		tree.SetActive(true);
	}

	/// <summary>The menu and screen UI: root, panel, resolution devices, buttons and the FPS display.</summary>
	private static void BuildUI()
	{
		new GameObject("UIRoot").AddComponent<UIRoot>();
		GameObject resolutionObject = Inactive("GUIResolution");
		GUIResolution resolution = resolutionObject.AddComponent<GUIResolution>();
		resolution.deviceList = new GUIResolution.Device[] { Device("iPad", 1024, 768, 1f), Device("iPhone5", 1136, 640, 1f), Device("Nexus7", 1280, 800, 1.5f) };
		resolution.useForBothLandscapePortrait = true;
		resolutionObject.SetActive(true);
		GameObject panel = new GameObject("Panel");
		panel.AddComponent<UIPanel>();
		panel.AddComponent<GUIRefresh>();
		GameObject background = Inactive("Background");
		background.transform.parent = panel.transform;
		background.AddComponent<UITexture>();
		// The background is a child of Panel and gets one texture for the iPad and one for the
		// iPhone before it is activated.
		GUITextureResolution textureResolution = background.AddComponent<GUITextureResolution>();
		textureResolution.ipad = new Texture2D();
		textureResolution.iphone = new Texture2D();
		background.SetActive(true);

		GameObject coinsx2 = new GameObject("Coinsx2");
		coinsx2.AddComponent<UISprite>();
		coinsx2.AddComponent<UICoinsx2>();
		GameObject playButton = new GameObject("PlayButton");
		UISprite playSprite = playButton.AddComponent<UISprite>();
		playSprite.width = 200;
		playSprite.height = 80;
		// The collider starts at unit size, not the sprite's 200 by 80, and is added before
		// UIAdjustCollider.
		playButton.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		playButton.AddComponent<UIAdjustCollider>();
		new GameObject("FPSDisplay").AddComponent<FPSDisplay>();
	}

	private static GUIResolution.Device Device(string name, int width, int height, float pixelSize)
	{
		GUIResolution.Device device = new GUIResolution.Device();
		device.name = name;
		device.width = width;
		device.height = height;
		device.pixelSize = pixelSize;
		return device;
	}

	/// <summary>
	/// The object is deactivated at once, so components added to it do not run Awake or OnEnable
	/// until SetActive(true); objects never activated, like the track prefabs, stay inactive.
	/// </summary>
	private static GameObject Inactive(string name)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		return gameObject;
	}

	private static void Run()
	{
		// Lines typed while the engine runs queue up here, so the frame loop never blocks on the
		// console.
		BlockingCollection<string> lines = new BlockingCollection<string>();
		// Only this thread calls Console.ReadLine; at the end of input it marks the queue
		// complete, so the loop can tell that no more lines will come.
		Thread reader = new Thread(delegate()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				lines.Add(line);
			}
			lines.CompleteAdding();
		});
		// A background thread, so it does not keep the process alive while blocked in ReadLine
		// after Main returns.
		reader.IsBackground = true;
		reader.Start();

		// waitFrames counts frames still to run before more lines are read; once quit is set, the
		// loop ends after one more frame.
		int waitFrames = 0;
		bool quit = false;
		while (!quit)
		{
			// All queued lines are handled before the next frame unless a wait or quit stops the
			// batch; the rest stay queued for later.
			while (waitFrames == 0 && !quit)
			{
				string line;
				// TryTake with no timeout returns at once; an empty queue ends the batch, and if
				// input has also ended the loop quits after this frame, so the last typed lines
				// still take effect.
				if (!lines.TryTake(out line))
				{
					quit = lines.IsCompleted;
					break;
				}
				// Words are split on spaces only, with repeated spaces dropped; a blank line is
				// skipped without using a frame.
				string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				bool known = true;
				switch (words[0])
				{
					case "quit":
						quit = true;
						break;
					case "wait":
						// E.g. wait 3 runs three frames, counting 3 down to 0, before the next
						// line is read, and that line then takes effect in the fourth frame.
						waitFrames = int.Parse(words[1]);
						break;
					case "press":
						Host.Press(words[1]);
						break;
					case "release":
						Host.Release(words[1]);
						break;
					case "click":
						// Coordinates use the invariant culture, so the decimal separator is
						// always a dot.
						Host.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
						break;
					case "send":
						Host.Send(words[1], words[2]);
						break;
					case "event":
						// The event name must be present; RaiseEvent then checks the remaining
						// words.
						known = words.Length > 1 && RaiseEvent(words);
						break;
					case "set":
					case "get":
						known = RaceState(words);
						break;
					case "move":
						known = words.Length == 5 && Move(words);
						break;
					case "show":
					case "where":
						// show and where use FindAny, so they reach inactive objects that
						// GameObject.Find, used by move and Parse, does not.
						known = words.Length == 2 && Show(FindAny(words[1]), words[0] == "show");
						break;
					default:
						known = false;
						break;
				}
				// Any command that does not fit, including a set or move whose value fails to
				// parse, is echoed as unknown; such a set, move or event changes nothing.
				if (!known)
				{
					Console.WriteLine("Unknown command: " + line);
				}
			}
			// The frame runs even when no line was read, so time passes while waiting for input.
			Host.Frame();
			if (waitFrames > 0)
			{
				waitFrames--;
			}
			// Sleeps one frame time in whole milliseconds, e.g. 16 for 1/60 s, without subtracting
			// the frame's own work, so frames come at most that often.
			Thread.Sleep((int)(Host.FrameTime * 1000));
		}
	}

	/// <summary>Prints each game event as it is raised, after the scene's own handlers.</summary>
	private static void PrintEvents()
	{
		// Each public static event gets its own delegate whose first PrintEvent argument is bound
		// to the event's name, so one method prints them all.
		MethodInfo print = typeof(Program).GetMethod("PrintEvent", BindingFlags.NonPublic | BindingFlags.Static);
		foreach (EventInfo gameEvent in typeof(EventManager).GetEvents())
		{
			// The object and EventArgs parameters accept each EventHandler<T> because every args
			// type here derives from EventArgs; the target is null because the events are static.
			gameEvent.AddEventHandler(null, Delegate.CreateDelegate(gameEvent.EventHandlerType, gameEvent.Name, print));
		}
	}

	private static void PrintEvent(string name, object sender, EventArgs e)
	{
		// Every public property of the args is printed through Describe, e.g. OnSelectToPlay(1, 2)
		// prints PlayerInd=1 and Delay=2; EventArgs.Empty has none, so those events print only
		// their name.
		string text = "[Event] " + name;
		foreach (PropertyInfo property in e.GetType().GetProperties())
		{
			text += " " + property.Name + "=" + Describe(property.GetValue(e));
		}
		Console.WriteLine(text);
	}

	private static string Describe(object value)
	{
		Block block = value as Block;
		UnityEngine.Object engineObject = value as UnityEngine.Object;
		ICollection collection = value as ICollection;
		// Blocks are checked first and shown by their Obj's name, engine objects by name,
		// collections such as the spawn list by count, and anything else in the invariant culture;
		// null comes out as an empty string.
		if (block != null)
		{
			return block.Obj.name;
		}
		if (engineObject != null)
		{
			return engineObject.name;
		}
		if (collection != null)
		{
			return collection.Count + " items";
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Raises the event through EventManager.On&lt;NAME&gt;, the words after the name as its
	/// parameters; StartGame gets the game's boss tuning. False when the words don't fit.
	/// </summary>
	private static bool RaiseEvent(string[] words)
	{
		// The name is case-sensitive and must match an On method exactly, e.g. event SelectToPlay
		// 1 2 finds OnSelectToPlay.
		MethodInfo raiser = typeof(EventManager).GetMethod("On" + words[1], BindingFlags.Public | BindingFlags.Static);
		if (raiser == null)
		{
			return false;
		}
		ParameterInfo[] parameters = raiser.GetParameters();
		object[] values = new object[parameters.Length];
		// next is the index of the next unused word; words[0] and words[1] are the command and the
		// event name.
		int next = 2;
		for (int i = 0; i < parameters.Length; i++)
		{
			// A GameplayEventsData parameter uses no word and is built from
			// CoreConfig.Instance.boss; any other parameter takes the next word and fails when
			// words run out or Parse returns null. For event SelectToPlay 1 2, playerInd takes
			// words[2], delay takes words[3], and next ends at 4, the length.
			if (parameters[i].ParameterType == typeof(GameplayEventsData))
			{
				values[i] = new GameplayEventsData(CoreConfig.Instance.boss);
			}
			else if (next == words.Length || (values[i] = Parse(words[next++], parameters[i].ParameterType)) == null)
			{
				return false;
			}
		}
		// Leftover words also fail the command, so extra arguments are never ignored.
		if (next != words.Length)
		{
			return false;
		}
		try
		{
			// OnAskForFreeBlock's returned args are discarded; an exception thrown by a handler
			// arrives wrapped, is logged, and the command still counts as handled.
			raiser.Invoke(null, values);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogError(e.InnerException.ToString());
		}
		return true;
	}

	/// <summary>
	/// A typed word as a value of that type: a number, true or false, an enum member's name, the
	/// active object of that name, or for an int an object's name as the id of its transform.
	/// Null when it doesn't fit.
	/// </summary>
	private static object Parse(string word, Type type)
	{
		int intValue;
		float floatValue;
		bool boolValue;
		// A non-numeric word for an int is taken as an active object's name and gives its
		// transform's instance id, e.g. event TakeReductive ReductiveItem.
		if (type == typeof(int))
		{
			if (int.TryParse(word, out intValue))
			{
				return intValue;
			}
			GameObject named = GameObject.Find(word);
			return named != null ? (object)named.transform.GetInstanceID() : null;
		}
		if (type == typeof(float))
		{
			// Invariant culture, so 0.5 parses the same on any system.
			return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue) ? (object)floatValue : null;
		}
		if (type == typeof(bool))
		{
			return bool.TryParse(word, out boolValue) ? (object)boolValue : null;
		}
		if (type.IsEnum)
		{
			// Only exact member names pass IsDefined, so numeric strings and names in other casing
			// are rejected.
			return Enum.IsDefined(type, word) ? Enum.Parse(type, word) : null;
		}
		// GameObject.Find sees only active objects; any type not handled above, such as Block or a
		// list, gives null.
		return type == typeof(GameObject) ? GameObject.Find(word) : null;
	}

	/// <summary>set NAME VALUE or get NAME: a GameplayData field.</summary>
	private static bool RaceState(string[] words)
	{
		// Only a public field of GameplayData is found, and it is read and written as static; set
		// needs three words and get needs two.
		FieldInfo field = words.Length > 1 ? typeof(GameplayData).GetField(words[1]) : null;
		if (field == null || words.Length != (words[0] == "set" ? 3 : 2))
		{
			return false;
		}
		if (words[0] == "get")
		{
			Console.WriteLine("[Example] " + field.Name + " = " + Describe(field.GetValue(null)));
			return true;
		}
		// The value is parsed to the field's type; on failure the field keeps its value and the
		// command is reported as unknown.
		object value = Parse(words[2], field.FieldType);
		if (value != null)
		{
			field.SetValue(null, value);
		}
		return value != null;
	}

	/// <summary>move OBJECT X Y Z: puts the active object at that position.</summary>
	private static bool Move(string[] words)
	{
		// The target is checked inside the loop, so a missing object and a bad coordinate both
		// return false before anything moves; the position is set only after all three parse.
		GameObject target = GameObject.Find(words[1]);
		float[] position = new float[3];
		for (int i = 0; i < 3; i++)
		{
			object value = Parse(words[i + 2], typeof(float));
			if (target == null || value == null)
			{
				return false;
			}
			position[i] = (float)value;
		}
		target.transform.position = new Vector3(position[0], position[1], position[2]);
		return true;
	}

	/// <summary>The object of that name, active or not.</summary>
	private static GameObject FindAny(string name)
	{
		// Resources.FindObjectsOfTypeAll also returns inactive objects, so the never-activated
		// track prefabs can be found; with duplicate names the first one listed wins.
		foreach (Transform transform in (Transform[])Resources.FindObjectsOfTypeAll(typeof(Transform)))
		{
			if (transform.name == name)
			{
				return transform.gameObject;
			}
		}
		return null;
	}

	/// <summary>show: activates the object; where: prints its place, whether it is active and its label or fill.</summary>
	private static bool Show(GameObject target, bool activate)
	{
		if (target == null)
		{
			return false;
		}
		if (activate)
		{
			target.SetActive(true);
			return true;
		}
		// activeInHierarchy is false when any parent is inactive, even if the object itself is
		// active; label and fill are printed only when those components exist, the fill in the
		// invariant culture.
		UILabel label = target.GetComponent<UILabel>();
		UISprite sprite = target.GetComponent<UISprite>();
		Console.WriteLine("[Example] " + target.name + " at " + target.transform.position + (target.activeInHierarchy ? ", active" : ", inactive")
			+ (label != null ? ", label " + label.text : "") + (sprite != null ? ", fill " + sprite.fillAmount.ToString(CultureInfo.InvariantCulture) : ""));
		return true;
	}
}
