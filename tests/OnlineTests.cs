/*
 * Runs the online screens against a local level server that each test starts on a free port; the
 * program reads its address from WWW_SERVER. Upload posts a level straight over HTTP, so the
 * browse, download and vote tests have data without using the upload screen. NoServer points the
 * variable at a port with no listener to bring on connection errors, and the next request picks
 * this up without a restart. Rows reads each online row as its level name and rating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using LevelServer;
using UnityEngine;
using Xunit;

public class OnlineTests : Play
{
	readonly LevelServerHost server;
	readonly string address;

	public OnlineTests()
	{
		address = "http://127.0.0.1:" + FreePort();
		server = new LevelServerHost(new Uri(address).Port);
		server.Start();
		// This replaces the unused port that Play's constructor set. Seed then adds the custom
		// level Keep, which the upload test sends.
		Environment.SetEnvironmentVariable("WWW_SERVER", address);
		Seed(new Dictionary<string, string>
		{
			["CustomLevels"] = "Keep", ["Keep*Builded"] = "true", ["Keep\t*Builded"] = BuilderTests.Room(), ["Keep|*Builded"] = "1|1",
		});
	}

	void Upload(string name)
	{
		using var client = new HttpClient();
		// The form sends Room's pieces with start "1|1" under the given name. A failing status
		// throws, which fails the test.
		var form = new Dictionary<string, string> { ["myform_name"] = name, ["myform_level"] = BuilderTests.Room(), ["myform_playerpos"] = "1|1" };
		client.PostAsync(address + "/upload.php", new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
	}

	static string[] Rows()
	{
		return All<NetLevelTab>().Select(r => r.level + " " + r.rating).ToArray();
	}

	static void NoServer()
	{
		Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + FreePort());
	}

	public override void Dispose()
	{
		// The server is stopped before the base Dispose clears the variable, deletes the prefs
		// file and checks for engine errors.
		server.Stop();
		base.Dispose();
	}

	[Fact]
	public void UploadStoresTheLevelOnceAndSaysWhenItCant()
	{
		Run("wait 1", "tap Create", "tap Keep", "tap Upload Level");
		// The popup shows "Uploading..." until the reply arrives.
		Assert.Equal("Uploading...", Text("PopupText"));
		Run("wait 1");
		Assert.Equal("Upload Completed.", Text("PopupText"));
		// The server refuses a second upload under the same name.
		Run("tap Accept", "tap Keep", "tap Upload Level", "wait 1");
		Assert.Equal("Name already in use.", Text("PopupText"));
		NoServer();
		Run("tap Accept", "tap Keep", "tap Upload Level", "wait 1");
		Assert.Equal("Connection error!", Text("PopupText"));
	}

	[Fact]
	public void BrowseListsPagesAndCategories()
	{
		// Eleven levels fill one page of 10 rows and one more.
		for (int i = 1; i <= 11; i++) Upload("Level" + i);
		Run("wait 1", "tap Online", "wait 2");
		Assert.Equal("Best Rated:", All<categoryTab>().Single().title.text);
		Assert.Equal(10, Rows().Length);
		Assert.Equal("Level11 0", Rows()[0]);
		// Swipes down, at most 10 times, while Load more is still off screen.
		for (int i = 0; i < 10 && Run("tap Load more").Contains("off screen"); i++) Run("swipe down");
		Run("wait 2");
		Assert.Equal(11, Rows().Length);
		Assert.Equal("Level1 0", Rows()[10]);
		NetLevelTab[] rows = All<NetLevelTab>();
		// Rows are spaced 4 units apart, and the appended row follows that spacing.
		Assert.Equal(4, rows[9].transform.localPosition.y - rows[10].transform.localPosition.y, 3);
		// Once all 11 rows are listed, Load more is gone.
		Assert.Null(GameObject.Find("Load more(Clone)"));
		Run("tap Newest", "wait 2");
		Assert.Equal("Newest:", All<categoryTab>().Single().title.text);
		Assert.Equal(10, Rows().Length);

		NoServer();
		Run("tap Best Rated", "wait 2");
		// With no server the list stays empty and an error row is shown instead.
		Assert.Empty(Rows());
		Assert.NotNull(GameObject.Find("ErrorRow(Clone)"));
	}

	[Fact]
	public void DownloadKeepsTheLevelOnTheDeviceOnce()
	{
		Upload("Tower");
		Run("wait 1", "tap Online", "wait 2", "tap Tower");
		Assert.Equal("Tower", Text("DialogTitle"));
		// A level with no votes shows 0%.
		Assert.Equal("0%", Text("Rating"));
		Run("tap Download", "wait 1");
		Assert.Equal("Download Completed.", Text("PopupText"));
		// The downloaded pieces are stored exactly as they were uploaded, under
		// "Tower\t*Downloaded".
		Assert.Equal(BuilderTests.Room(), PreviewLabs.PlayerPrefs.GetString("Tower\t*Downloaded"));
		Run("tap Accept", "tap Tower", "tap Download", "wait 1");
		// A second download of the same level is refused.
		Assert.Equal("Level already on device!", Text("PopupText"));
		Run("tap Accept", "tap Back", "tap My levels", "tap Downloaded");
		Assert.Equal(new[] { "Tower" }, All<LevelTab>().Select(r => r.title.text));
	}

	[Fact]
	public void VotesCountOncePerLevel()
	{
		Upload("Tower");
		Upload("Moat");
		Run("wait 1", "tap Online", "wait 2", "tap Tower", "tap Like", "wait 1");
		Assert.Equal("Thanks for voting!", Text("MessageText"));
		Run("tap Accept", "tap Tower", "tap Dislike", "wait 1");
		// A second vote on the same level is refused.
		Assert.Equal("You have already\n voted this level.", Text("MessageText"));
		Run("tap Accept", "tap Moat", "tap Dislike", "wait 1", "tap Accept", "tap Newest", "wait 2");
		// Newest lists Moat first because it was uploaded after Tower. Tower's one like gives 100
		// and Moat's one dislike gives 0.
		Assert.Equal(new[] { "Moat 0", "Tower 100" }, Rows());
	}

	[Fact]
	public void DownloadedLevelPlaysAndIsDeleted()
	{
		Upload("Tower");
		Run("wait 1", "tap Online", "wait 2", "tap Tower", "tap Download", "wait 1", "tap Accept", "tap Back", "tap My levels", "tap Downloaded", "tap Tower");
		Run("tap Play downloaded", "wait 3");
		Assert.Equal("DownloadedLevel", Application.loadedLevelName);
		Run("swipe up");
		// The downloaded level is Room, so one swipe up wins it.
		Assert.Equal("Level Complete!\n New Record!", Text("WinText"));
		// Downloaded levels keep their records under "DownloadedStats*Name".
		Assert.StartsWith("1|", PreviewLabs.PlayerPrefs.GetString("DownloadedStats*Tower"));
		Run("tap Quit Yes", "wait 2", "tap My levels", "tap Downloaded", "tap Tower", "tap Delete Downloaded");
		// Deleting the only downloaded level removes the DownloadedLevels key as well.
		Assert.False(PreviewLabs.PlayerPrefs.HasKey("DownloadedLevels") || PreviewLabs.PlayerPrefs.HasKey("Tower*Downloaded"));
		Assert.Empty(All<LevelTab>());
	}
}
