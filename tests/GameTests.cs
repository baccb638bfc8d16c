/*
 * Plays the built-in levels through swipes, taps and waits, then checks grid cells, the on-screen
 * counters and times, and the records in the prefs store. Cell rounds a world position's x and z
 * to an integer grid cell. Cells gives the sorted cells of active scene objects whose names start
 * with a prefix, so the checks do not depend on scene order. A record is stored under "Level*N" as
 * "moves|mm:ss", and it decides which levels the grid unlocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	static (int, int) Cell(Vector3 p)
	{
		// Rounding absorbs small float drift in positions. The y coordinate is dropped.
		return ((int)Math.Round(p.x), (int)Math.Round(p.z));
	}

	static (int, int)[] Cells(string name)
	{
		// Inactive objects are skipped. The name is matched by prefix, so "Box" also matches any
		// longer name that starts with it.
		return Engine.SceneObjects.Where(o => o.active && o.name.StartsWith(name)).Select(o => Cell(o.transform.position)).OrderBy(c => c).ToArray();
	}

	static Vector3 Player()
	{
		return GameObject.Find("player").transform.position;
	}

	/// <summary>
	/// The level must already be unlocked. On empty prefs only level 1 is open, so later levels
	/// need records seeded first.
	/// </summary>
	static void StartLevel(int n)
	{
		Run("wait 1", "tap Play", "tap Level " + n);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void GridOpensLevelOneAndPages()
	{
		Run("wait 1", "tap Play");
		Assert.Equal("1", Text("Number"));
		// A locked button hides its number and shows its lock.
		Assert.False(GameObject.Find("Level 2").GetComponent<LevelButton>().NumberIndicator.gameObject.active);
		Assert.True(GameObject.Find("Level 2").GetComponent<LevelButton>().Lock.active);
		// Tapping a locked level leaves the program in the Menu.
		Run("tap Level 2");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Left"));
		Run("tap Right");
		// Each Right moves the grid 35 units to the left, which puts the level 1 button off
		// screen.
		Assert.Equal(-35, GameObject.Find("Levels").transform.position.x);
		Assert.Contains("off screen", Run("tap Level 1"));
		Run("tap Right", "tap Right", "tap Right");
		// Four pages to the right give -140, the last page, where the Right button is hidden.
		Assert.Equal(-140, GameObject.Find("Levels").transform.position.x);
		Assert.Null(GameObject.Find("Right"));
		Run("tap Left");
		Assert.Equal(-105, GameObject.Find("Levels").transform.position.x);
	}

	[Fact]
	public void LevelOpensOnlyAfterTheRecordsBeforeIt()
	{
		// A level needs records for all the levels before it. Level 2 opens on level 1's record,
		// but level 4 stays locked, because level 2 has no record even though level 3 does.
		Seed(new Dictionary<string, string> { ["Level*1"] = "9|00:09", ["Level*3"] = "9|00:09" });
		Run("wait 1", "tap Play");
		Assert.True(GameObject.Find("Level 2").GetComponent<LevelButton>().Unlocked);
		Assert.False(GameObject.Find("Level 3").GetComponent<LevelButton>().Unlocked);
		Assert.False(GameObject.Find("Level 4").GetComponent<LevelButton>().Unlocked);
	}

	[Fact]
	public void LevelLoadsFromItsFile()
	{
		// A level file holds the player start as x|z, then a tab, then the pieces in the same
		// Kind|x|z form that built levels use.
		string[] file = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "levels", "12.txt")).Split('\t');
		var pieces = file[1].Split(';', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('|')).ToList();
		(int, int)[] Of(string name) => pieces.Where(p => p[0] == name).Select(p => (int.Parse(p[1]), int.Parse(p[2]))).OrderBy(c => c).ToArray();

		// Records for levels 1 to 11 unlock level 12.
		Seed(Enumerable.Range(1, 11).ToDictionary(n => "Level*" + n, n => "9|00:09"));
		StartLevel(12);
		Assert.Equal(Of("Wall"), Cells("Wall"));
		Assert.Equal(Of("Box"), Cells("Box"));
		Assert.Equal(Of("Destination"), Cells("Destination"));
		int[] start = file[0].Split('|').Select(int.Parse).ToArray();
		Assert.Equal((start[0], start[1]), Cell(Player()));

		// The floor covers exactly the cells the player can reach in the empty room.
		var walls = Of("Wall").ToHashSet();
		var inside = new HashSet<(int, int)>();
		var open = new Stack<(int, int)>(new[] { (start[0], start[1]) });
		while (open.Count > 0)
		{
			var (x, z) = open.Pop();
			// Walls stop the fill, and HashSet.Add returning false skips cells already visited.
			if (walls.Contains((x, z)) || !inside.Add((x, z))) continue;
			// The 400-cell cap turns an open room into a test failure instead of a fill that never
			// ends.
			Assert.True(inside.Count < 400, "the room is not closed");
			foreach (var next in new[] { (x + 1, z), (x - 1, z), (x, z + 1), (x, z - 1) }) open.Push(next);
		}
		Assert.Equal(inside.OrderBy(c => c), Cells("Floor"));

		Assert.Equal("Level 12", Text("LevelName"));
		// A quarter second after the level loads, the countdown already shows "2".
		Run("wait 0.25");
		Assert.Equal("2", Text("CountDown"));
		Run("wait 1");
		Assert.Equal("GO!", Text("CountDown"));
		// The clock still reads 00:00 while "GO!" is shown.
		Assert.Equal("Time - 00:00", Text("Time"));
		Run("wait 1");
		Assert.Null(GameObject.Find("CountDown"));
		Run("wait 1");
		Assert.Equal("Time - 00:01", Text("Time"));
	}

	/// <summary>
	/// Positions are compared exactly, so the move must have finished gliding before this is
	/// called.
	/// </summary>
	static void Moved(string moves, string pushes, float x, float z)
	{
		Assert.Equal("Moves - " + moves, Text("Steps"));
		Assert.Equal("Pushes: " + pushes, Text("Pushes"));
		Assert.Equal(new Vector3(x, 0, z), Player());
	}

	[Fact]
	public void SwipesMoveThePlayerAndPushBoxesThatCanMove()
	{
		StartLevel(1);
		// The player starts at (2,1), and left reaches (1,1).
		Run("swipe left");
		Moved("1", "0", 1, 1);
		// A wall is to the left, so the move is refused and not counted.
		Run("swipe left");
		Moved("1", "0", 1, 1);
		// Up reaches (1,2). Right then pushes the box from (2,2) to (3,2), which counts one move
		// and one push.
		Run("swipe up", "swipe right");
		Moved("3", "1", 2, 2);
		Assert.Equal(new[] { (3, 2) }, Cells("Box"));
		// The box cannot go further right, so neither it nor the player moves.
		Run("swipe right");
		Moved("3", "1", 2, 2);
		Assert.Equal(new[] { (3, 2) }, Cells("Box"));
	}

	[Fact]
	public void QuickSecondSwipeStopsAtWallsAndAtBoxesThatCantMove()
	{
		StartLevel(1);
		var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		// Each second swipe comes while the player and the box still glide toward their cells.
		Touches(centre, new Vector2(-60, 0), 1);
		Touches(centre, new Vector2(-60, 0), 1);
		Run("wait 1");
		Moved("1", "0", 1, 1);
		Run("swipe up");
		Touches(centre, new Vector2(60, 0), 1);
		// The two drags push the box only once. The second finds the box unable to move, so
		// nothing changes.
		Touches(centre, new Vector2(60, 0), 1);
		Run("wait 1");
		Moved("3", "1", 2, 2);
		Assert.Equal(new[] { (3, 2) }, Cells("Box"));
	}

	[Fact]
	public void UndoTakesBackOneStepWithItsPush()
	{
		StartLevel(1);
		Assert.Null(GameObject.Find("Undo"));
		Run("swipe left", "swipe up", "swipe right");
		// Undo takes back the push. The player returns to (1,2) and the box to (2,2), moves drop
		// from 3 to 2, and pushes drop from 1 to 0.
		Run("tap Undo");
		Moved("2", "0", 1, 2);
		Assert.Equal(new[] { (2, 2) }, Cells("Box"));
		// After the single undo the Undo button is hidden again.
		Assert.Null(GameObject.Find("Undo"));
		// With no step left to take back, StepBack leaves the counters and the player as they are.
		LevelDialog.activePlayer.SendMessage("StepBack");
		Run("wait 1");
		Moved("2", "0", 1, 2);
	}

	[Fact]
	public void PauseStopsTheTimeDisplayUntilTappedAgain()
	{
		StartLevel(1);
		// The first tap on Pause freezes the Time text, and the second tap lets it update again.
		Run("wait 3", "tap Pause");
		string paused = Text("Time");
		Run("wait 3");
		Assert.Equal(paused, Text("Time"));
		Run("tap Pause", "wait 1");
		Assert.Equal("Time - 00:07", Text("Time"));
	}

	[Fact]
	public void WinKeepsTheBestRecordAndOpensTheNextLevel()
	{
		StartLevel(1);
		// The wait lets the countdown end. Then one swipe up pushes the box from (2,2) onto the
		// destination at (2,3).
		Run("wait 3", "swipe up");
		Assert.NotNull(GameObject.Find("YouWin"));
		Assert.Equal("Level Complete!\n New Record!", Text("WinText"));
		string record = PreviewLabs.PlayerPrefs.GetString("Level*1");
		// The record is 1 move in under ten seconds.
		Assert.StartsWith("1|00:0", record);
		// The record is already written to the JSON prefs file on disk.
		Assert.Contains("\"Level*1\":\"" + record + "\"", File.ReadAllText(Prefs));

		// The replay takes 3 moves, which is worse than the 1-move record, so the stored record is
		// kept.
		Run("tap Restart", "wait 2", "swipe left", "swipe right", "swipe up");
		Assert.Equal("Level Complete!", Text("WinText"));
		Assert.Equal(record, PreviewLabs.PlayerPrefs.GetString("Level*1"));
		Run("tap Quit Yes", "wait 2", "tap Play");
		Assert.True(GameObject.Find("Level 2").GetComponent<LevelButton>().Unlocked);
		// Restarting reads the file back. Level 2 stays open, and level 3 does not open because
		// level 2 has no record.
		Restart();
		Run("wait 1", "tap Play");
		Assert.True(GameObject.Find("Level 2").GetComponent<LevelButton>().Unlocked);
		Assert.False(GameObject.Find("Level 3").GetComponent<LevelButton>().Unlocked);
	}

	[Fact]
	public void PauseMenuRestartsQuitsAndWinLeadsToTheNextLevel()
	{
		StartLevel(1);
		// Restart reloads the level, so the player is back at (2,1) with both counters at 0.
		Run("swipe left", "tap Menu", "tap Restart", "wait 2");
		Moved("0", "0", 2, 1);
		Run("tap Menu", "tap Quit");
		Assert.NotNull(GameObject.Find("QuitDialog"));
		// Back closes only the quit dialog.
		Run("tap Back");
		Assert.Null(GameObject.Find("QuitDialog"));
		Run("tap Menu", "tap Quit", "tap Quit Yes", "wait 2");
		Assert.Equal("Menu", Application.loadedLevelName);

		StartLevel(1);
		Run("swipe up", "tap Next Level", "wait 2");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal("Level 2", Text("LevelName"));
		Assert.Equal(new[] { (2, 3) }, Cells("Box"));
		// Dialog.Level holds the level number as a string.
		Assert.Equal("2", Dialog.Level);
	}

	[Fact]
	public void WinNeedsABoxOnEveryDestination()
	{
		Seed(new Dictionary<string, string>
		{
			["CustomLevels"] = "Two", ["Two*Builded"] = "true", ["Two|*Builded"] = "1|1",
			["Two\t*Builded"] = BuilderTests.Room() + ";Box|3|2;Destination|3|3",
		});
		// Swipe up fills (1,3), but the destination at (3,3) is still empty, so the level is not
		// won.
		Run("wait 1", "tap My levels", "tap Builded", "tap Two", "tap Play custom", "wait 2", "swipe up");
		Assert.Null(GameObject.Find("YouWin"));
		// From (1,2) the player goes right to (2,2), down to (2,1) and right to (3,1), and up
		// pushes the box from (3,2) onto (3,3).
		Run("swipe right", "swipe down", "swipe right", "swipe up");
		Assert.NotNull(GameObject.Find("YouWin"));
	}
}
