/*
 * Checks several UI components: the double-coins button, the resolution setup that scales the
 * UIRoot and picks a texture, a collider sized to its sprite, and the frame-time display. Each
 * test drives its components through Host frames, screen sizes and messages sent by object name.
 * It reads the results from component state or from lines in the captured log.
 */
using System;
using StandIn;
using UnityEngine;
using Xunit;

public class UITests
{
	[Fact]
	public void TheDoubleCoinsButtonShowsAtRaceEndAndHidesOnDoubling()
	{
		using (Stage stage = new Stage())
		{
			GameObject button = new GameObject("Coinsx2");
			button.AddComponent<UICoinsx2>();
			Host.Frame();
			Assert.False(button.activeInHierarchy);

			// The button stays hidden until a race ends. The first click on Android logs an ad
			// request and leaves the button shown; the second click hides it.
			EventManager.OnEndRace();
			Assert.True(button.activeInHierarchy);
			Environment.SetEnvironmentVariable("STANDIN_PLATFORM", "Android");
			Host.Send("Coinsx2", "OnClick");
			Environment.SetEnvironmentVariable("STANDIN_PLATFORM", null);
			Assert.True(button.activeInHierarchy);
			Assert.Contains("[Ads] ShowIncentiviced double-coins", stage.Log.ToString());
			Host.Send("Coinsx2", "OnClick");
			Assert.False(button.activeInHierarchy);
			// After a restart, which reads the saved preferences back, ending a race no longer
			// shows the button.
			stage.Restart();
			EventManager.OnEndRace();
			Assert.False(button.activeInHierarchy);
		}
	}

	[Theory]
	[InlineData(1136, 640, false, 640, "iphone")]
	[InlineData(640, 1136, true, 1136, "iphone")]
	[InlineData(1920, 1200, true, 1200, "ipad")]
	[InlineData(1200, 700, true, 640, "iphone")]
	public void ResolutionPicksTheDeviceAndScalesTheRoot(int width, int height, bool bothOrientations, int rootHeight, string texture)
	{
		using (Stage stage = new Stage())
		{
			// A 1136 by 640 screen with landscape only gives root height 640 and the iPhone
			// texture. With both orientations allowed, 640 by 1136 gives 1136, 1920 by 1200 gives
			// 1200 with the iPad texture, and 1200 by 700 gives 640 with the iPhone texture.
			Host.SetScreen(width, height);
			UIRoot root = new GameObject("UIRoot").AddComponent<UIRoot>();
			GameObject resolutionObject = Stage.Inactive("GUIResolution");
			GUIResolution resolution = resolutionObject.AddComponent<GUIResolution>();
			resolution.useForBothLandscapePortrait = bothOrientations;
			resolution.deviceList = new GUIResolution.Device[] { Device("iPad", 1024, 768, 1f), Device("iPhone5", 1136, 640, 1f), Device("Nexus7", 1280, 800, 1.5f) };
			// The device list and orientation flag are set before the object is activated, so they
			// are in place when its Awake runs.
			resolutionObject.SetActive(true);
			GameObject panel = new GameObject("Panel");
			panel.AddComponent<GUIRefresh>();
			GameObject picture = new GameObject("Picture");
			picture.transform.parent = panel.transform;
			UITexture uiTexture = picture.AddComponent<UITexture>();
			GUITextureResolution textureResolution = picture.AddComponent<GUITextureResolution>();
			textureResolution.ipad = new Texture2D();
			textureResolution.iphone = new Texture2D();

			Host.Frame();

			Assert.Equal(UIRoot.Scaling.Constrained, root.scalingStyle);
			// Manual, minimum and maximum height all take the same value, which fixes the
			// constrained root at one height.
			Assert.Equal(new int[] { rootHeight, rootHeight, rootHeight }, new int[] { root.manualHeight, root.minimumHeight, root.maximumHeight });
			Assert.Same(texture == "iphone" ? textureResolution.iphone : textureResolution.ipad, uiTexture.mainTexture);
		}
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

	[Fact]
	public void TheColliderStaysLargerThanItsSprite()
	{
		using (Stage stage = new Stage())
		{
			GameObject button = new GameObject("Button");
			UISprite sprite = button.AddComponent<UISprite>();
			sprite.width = 100;
			sprite.height = 40;
			BoxCollider box = button.AddComponent<BoxCollider>();
			box.size = new Vector3(1f, 1f, 7f);
			UIAdjustCollider adjust = button.AddComponent<UIAdjustCollider>();
			adjust.addX = 10;
			adjust.addY = 20;

			Host.Frame();
			// The collider is the sprite size plus addX and addY, with its depth of 7 kept: 100+10
			// by 40+20 at first, then 50+10 by 60 after the width changes.
			Assert.Equal(new Vector3(110f, 60f, 7f), box.size);
			sprite.width = 50;
			Host.Frame();
			Assert.Equal(new Vector3(60f, 60f, 7f), box.size);
		}
	}

	[Fact]
	public void TheFpsDisplayShowsOnlyWhenTurnedOnGreenAbove30()
	{
		using (Stage stage = new Stage())
		{
			Host.SetScreen(800, 600);
			GameObject fps = new GameObject("FPS");
			fps.AddComponent<FPSDisplay>();
			Host.Frame();
			fps.SetActive(true);
			Host.Frame();
			// With the display on, the label reads 600 fps in green. After 100 frames of 0.05 s it
			// reads 50.0 ms and 20 fps in red, being below 30.
			Assert.EndsWith("[GUI] label at (0, 0): 1.7 ms (600 fps) RGBA(0.000, 1.000, 0.000, 1.000)\n", stage.Log.ToString());

			for (int i = 0; i < 100; i++)
			{
				Host.Frame(0.05f);
			}

			Assert.EndsWith("[GUI] label at (0, 0): 50.0 ms (20 fps) RGBA(1.000, 0.000, 0.000, 1.000)\n", stage.Log.ToString());
			// Splitting on the tag gives one part more than there are labels, so 101 labels were
			// drawn: one per frame after the display was switched on, and none on the frame
			// before.
			Assert.Equal(102, stage.Log.ToString().Split("[GUI]").Length);
		}
	}
}
