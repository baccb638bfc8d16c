/*
 * Checks the Menu scene: the loader, the panel buttons, the sliding panel, the level lists built
 * from the prefs store, scrolling, the level dialog and the banner placement. Shown searches the
 * host's show output, where each visible text appears as a line ending in ": " and then the text.
 * Play gives each test a fresh program and prefs file, and Seed or Restart starts it again
 * mid-test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	static bool Shown(string text)
	{
		// Because the whole text must end the line, "Level 1" does not match a line ending ":
		// Level 10".
		return Host.Show().Split('\n').Any(line => line.EndsWith(": " + text));
	}

	[Fact]
	public void LoaderShowsMenuThenButtonsSwitchPanels()
	{
		// The loader gives way to the main menu between 0.4 and 0.6 seconds after start.
		Run("wait 0.4");
		Assert.Null(GameObject.Find("MainMenu"));
		Run("wait 0.2");
		Assert.NotNull(GameObject.Find("MainMenu"));
		Assert.Null(GameObject.Find("Loader"));
		// ProperStartMenu: only the main panel of all the Menu's panels is shown.
		Assert.Null(GameObject.Find("MyLevels"));
		Assert.Null(GameObject.Find("LevelGrid"));

		// Each button hides the main panel and shows its own panel, and Back reverses this.
		foreach (var (button, panel) in new[] { ("Play", "LevelGrid"), ("My levels", "MyLevels"), ("Create", "BuildMenu"), ("Online", "OnlineMenu") })
		{
			Run("tap " + button);
			Assert.NotNull(GameObject.Find(panel));
			Assert.Null(GameObject.Find("MainMenu"));
			Run("tap Back");
			Assert.Null(GameObject.Find(panel));
			Assert.NotNull(GameObject.Find("MainMenu"));
		}
	}

	[Fact]
	public void SlidePanelFacebookAndQuit()
	{
		Run("wait 1");
		// The Facebook button lies off screen until the Others panel slides in.
		Assert.Contains("off screen", Run("tap Facebook"));
		Run("tap Others");
		// Others slides from y=-18 up to -7, and a second tap returns it.
		Assert.Equal(-7, GameObject.Find("Others").transform.position.y);
		// Opening the page appears as a console line, so standard output is captured. The finally
		// block restores it even if Run throws.
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			Run("tap Facebook");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("OpenURL http://facebook.com/ExampleBoxPuzzle", output.ToString());
		Run("tap Others");
		Assert.Equal(-18, GameObject.Find("Others").transform.position.y);

		// This value is set in memory only, so the file check below shows that Quit writes the
		// prefs out.
		PreviewLabs.PlayerPrefs.SetString("Level*1", "3|00:02");
		Run("tap Quit");
		Assert.True(Engine.Quit);
		Assert.Contains("Level*1", File.ReadAllText(Prefs));
	}

	[Fact]
	public void MyLevelsListsEachCategoryFromThePrefs()
	{
		Seed(new Dictionary<string, string> { ["Level*2"] = "5|00:10", ["DownloadedLevels"] = "Far|Near", ["CustomLevels"] = "Mine" });
		Run("wait 1", "tap My levels");
		Assert.True(Shown("Predefined Levels:"));
		LevelTab[] rows = All<LevelTab>();
		// The Predefined list has 75 rows, one per built-in level.
		Assert.Equal(75, rows.Length);
		LevelList list = GameObject.Find("MyLevelList").GetComponent<LevelList>();
		// Level 2 has a record, so its row shows the Completed texture. Level 1 has none and shows
		// NotCompleted.
		Assert.Same(list.Completed, rows.Single(r => r.level == "2").status.material.mainTexture);
		Assert.Same(list.NotCompleted, rows.Single(r => r.level == "1").status.material.mainTexture);

		Run("tap Downloaded");
		Assert.True(Shown("Downloaded Levels:"));
		// The rows follow the order of the '|'-joined list in the prefs.
		Assert.Equal(new[] { "Far", "Near" }, All<LevelTab>().Select(r => r.title.text));
		Run("tap Builded");
		Assert.True(Shown("Builded Levels:"));
		Assert.Equal(new[] { "Mine" }, All<LevelTab>().Select(r => r.title.text));
		GameObject tab = GameObject.Find("Builded");
		// The selected category tab shows its down image, and the other tabs do not.
		Assert.Same(tab.GetComponent<MenuButton>().DownImage, tab.renderer.material.mainTexture);
		Assert.NotSame(GameObject.Find("Downloaded").GetComponent<MenuButton>().DownImage, GameObject.Find("Downloaded").renderer.material.mainTexture);
	}

	[Fact]
	public void LongListScrollsFromFirstToLastRowAndShortListStays()
	{
		Run("wait 1", "tap My levels");
		Assert.True(Shown("Level 1"));
		Assert.False(Shown("Level 75"));
		// A drag over a tab beside the list area leaves the list where it is.
		Touches(Camera.main.WorldToScreenPoint(GameObject.Find("Predefined").transform.position), new Vector2(0, -10), 4);
		Run("wait 1");
		// Content stays at y 0, so the list did not move.
		Assert.Equal(0, GameObject.Find("Scroll").GetComponent<scroll>().Content.position.y);
		// Up to 50 swipes, stopping once the last row shows. By then the first row has scrolled
		// out.
		for (int i = 0; i < 50 && !Shown("Level 75"); i++) Run("swipe down");
		Assert.True(Shown("Level 75"));
		Assert.False(Shown("Level 1"));
		Run("swipe up");
		Assert.False(Shown("Level 75"));

		// Seed restarts the program with a single custom level.
		Seed(new Dictionary<string, string> { ["CustomLevels"] = "Mine" });
		Run("wait 1", "tap My levels", "tap Builded", "swipe down");
		Assert.True(Shown("Mine"));
		// With one row there is nothing to scroll, so Content stays at 0.
		Assert.Equal(0, GameObject.Find("Scroll").GetComponent<scroll>().Content.position.y);
	}

	[Fact]
	public void PredefinedRowOpensItsDialogAndPlays()
	{
		Seed(new Dictionary<string, string> { ["Level*3"] = "12|00:34" });
		Run("wait 1", "tap My levels", "tap Level 3");
		Assert.Equal("Level 3", Text("DialogTitle"));
		// The record "12|00:34" is shown as moves and time.
		Assert.Equal("Best score: 12 moves\n in 00:34 minutes", Text("Stats"));
		Run("tap Dialog Back");
		Assert.Null(GameObject.Find("Dialog2"));

		Run("tap Level 4");
		Assert.Equal("Level not yet completed..", Text("Stats"));
		Run("tap Play predefined", "wait 2");
		Assert.Equal("Game", Application.loadedLevelName);
		// CurLevel holds the number of the row that was played.
		Assert.Equal(4, LevelControl.CurLevel);
	}

	[Fact]
	public void BannerFollowsScreenSizeAndGoesWhenALevelStarts()
	{
		Run("wait 1");
		// On the default 960x640 screen the banner is 320x50 at that spot.
		Assert.Equal("Banner_320x50 at 320,590", AdMobAndroid.Banner);
		Run("tap Play", "tap Level 1");
		Assert.Equal("Game", Application.loadedLevelName);
		// Starting a level removes the banner.
		Assert.Null(AdMobAndroid.Banner);

		// Screen size is static and shared by later tests, so the finally block puts back 960x640.
		Screen.width = 1024;
		Screen.height = 768;
		try
		{
			Restart();
			Run("wait 1");
			Assert.Equal("Banner_768x90 at 128,0", AdMobAndroid.Banner);
		}
		finally
		{
			Screen.width = 960;
			Screen.height = 640;
		}
	}
}
