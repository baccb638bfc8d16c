/*
 * Drives the level builder and the custom-level screens through tap, type and wait commands, then
 * checks the prefs store. A level's data sits under keys built from its name: "Name*Builded" holds
 * "true", "Name\t*Builded" holds the pieces as Kind|x|z joined by ';', "Name|*Builded" holds the
 * player start, and "CustomStats*Name" holds the best record. "CustomLevels" lists the names,
 * joined by '|'. Room and SeedCastle write this data directly, so most tests begin from a known
 * menu state instead of building the level in the UI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Play's constructor gives each test a fresh program on its own prefs file, and Play.Dispose fails
/// the test if the engine logged any errors.
/// </summary>
public class BuilderTests : Play
{
	/// <summary>A room of walls from (0,0) to (5,5), as Builder saves it, with one box under one destination.</summary>
	internal static string Room()
	{
		var walls = new List<string>();
		// The four edges overlap at the corners. For example, i=0 adds Wall|0|0 twice, so Distinct
		// leaves the 20 border cells of the 6x6 room. The string starts with ';', so splitting it
		// gives an empty first entry.
		for (int i = 0; i <= 5; i++) walls.AddRange(new[] { $"Wall|{i}|0", $"Wall|{i}|5", $"Wall|0|{i}", $"Wall|5|{i}" });
		return ";Destination|1|3;Box|1|2;" + string.Join(";", walls.Distinct());
	}

	void SeedCastle()
	{
		// Keep and Castle share the same room and start at (1,1). Only Castle has a record, which
		// the rename test expects to move with it.
		Seed(new Dictionary<string, string>
		{
			["CustomLevels"] = "Keep|Castle", ["Keep*Builded"] = "true", ["Keep\t*Builded"] = Room(), ["Keep|*Builded"] = "1|1",
			["Castle*Builded"] = "true", ["Castle\t*Builded"] = Room(), ["Castle|*Builded"] = "1|1", ["CustomStats*Castle"] = "1|00:01",
		});
	}

	/// <summary>
	/// Its callers start on empty prefs, so the name they pass is not yet taken and passes the name
	/// checks.
	/// </summary>
	static void OpenBuilder(string name)
	{
		Run("wait 1", "tap Create", "tap NameField", "type " + name, "tap Build", "wait 1");
		Assert.Equal("Builder", Application.loadedLevelName);
	}

	static void Walls()
	{
		// Walls are the piece kind placed when the builder opens. The second loop uses z 1 to 4,
		// so it skips the corners the first loop already placed.
		for (int i = 0; i <= 5; i++) Run($"tap {i} 0", $"tap {i} 5");
		for (int i = 1; i <= 4; i++) Run($"tap 0 {i}", $"tap 5 {i}");
	}

	[Fact]
	public void NewLevelNameIsCheckedBeforeTheBuilderOpens()
	{
		SeedCastle();
		Run("wait 1", "tap Create");
		// "ab" has two characters and is refused as too short, while the field keeps its text.
		Run("tap NameField", "type ab", "tap Build");
		Assert.Equal("ab", Text("NameField"));
		Assert.Equal("Name is too short!", Text("Info"));
		// "Keep" is already in CustomLevels, so it is refused.
		Run("tap NameField", "type Keep", "tap Build");
		Assert.Equal("Name already in use!", Text("Info"));
		// '*' and '|' are the separators in the prefs keys and lists, and they are dropped. The
		// name is also cut to 14 characters: "Tower*|of the long name" becomes "Towerof the lo".
		Run("tap NameField", "type Tower*|of the long name");
		Assert.Equal("Towerof the lo", Text("NameField"));
		Run("tap Build");
		Assert.Equal("Builder", Application.loadedLevelName);
		Assert.Equal("Towerof the lo", Slots.selectedSlot);
	}

	[Fact]
	public void PiecesArePlacedRemovedAndFloored()
	{
		OpenBuilder("Castle");
		Walls();
		// (8,2) is a lone wall outside the room. (3,3) gets a destination and then a box, which
		// the board shows together as '*'.
		Run("tap 8 2", "tap Destinations", "tap 3 3", "tap Boxes", "tap 3 3", "tap 4 1");
		Run("tap player", "tap 1 4");
		// Floor '_' fills only the enclosed cells. The cells around the lone wall at (8,2) stay
		// blank.
		Run("tap Generate floor");
		// Rows run from z=5 at the top to z=0 at the bottom, and columns are x. So the player
		// tapped at (1,4) is '@' in row 1, and the box at (4,1) is '$' in row 4.
		Assert.Equal(new[]
		{
			"######   ",
			"#@___#   ",
			"#__*_#   ",
			"#____#  #",
			"#___$#   ",
			"######   ",
		}, Board());
		// In delete mode a tap removes the piece in that cell. Once the box at (4,1) is gone, the
		// floor under it shows.
		Run("tap Delete", "tap 4 1");
		Assert.True(Builder.Delete);
		Assert.Equal("#____#   ", Board()[4]);
	}

	[Fact]
	public void SaveRefusesUnwinnableLevelsThenBuildingGoesOn()
	{
		OpenBuilder("Castle");
		Walls();
		// A room of walls only fails the first save check.
		Run("tap finish", "tap Save");
		Assert.Equal("The level requires \n at least 1 destination", Text("ErrorInfo"));
		// Two destinations and one box fail the count check.
		Run("tap Destinations", "tap 3 3", "tap 4 3", "tap Boxes", "tap 3 2", "tap finish", "tap Save");
		Assert.Equal("Too little boxes \n to complete level!", Text("ErrorInfo"));
		// The extra box at (4,2) makes two boxes and two destinations. The player is then placed
		// at (1,1), which is saved as "1|1".
		Run("tap 4 2", "tap finish", "tap Back", "tap player", "tap 1 1", "tap finish", "tap Save", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal("Castle", PreviewLabs.PlayerPrefs.GetString("CustomLevels"));
		Assert.Equal("1|1", PreviewLabs.PlayerPrefs.GetString("Castle|*Builded"));
		string[] pieces = PreviewLabs.PlayerPrefs.GetString("Castle\t*Builded").Split(';');
		// Empty entries and walls are filtered out before the remaining pieces are sorted and
		// compared.
		Assert.Equal(new[] { "Box|3|2", "Box|4|2", "Destination|3|3", "Destination|4|3" }, pieces.Where(p => !p.StartsWith("Wall") && p != "").OrderBy(p => p));
		// The 20 walls are the border that Walls placed.
		Assert.Equal(20, pieces.Count(p => p.StartsWith("Wall|")));
	}

	[Fact]
	public void EditingLoadsTheSavedPiecesAndSavesOnce()
	{
		SeedCastle();
		Run("wait 1", "tap Create", "tap Castle", "tap Edit custom", "wait 2");
		Assert.Equal("Builder", Application.loadedLevelName);
		// The player start "1|1" loads as world position (1,0,1).
		Assert.Equal(new Vector3(1, 0, 1), GameObject.Find("player").transform.position);
		// Row 2 is z=3. The destination at (1,3) shows as '.', and no floor shows because the
		// stored level has none.
		Assert.Equal("#.   #", Board()[2]);
		Run("tap finish", "tap Save", "wait 1");
		// Saving an edited level keeps CustomLevels as it was and does not add Castle a second
		// time.
		Assert.Equal("Keep|Castle", PreviewLabs.PlayerPrefs.GetString("CustomLevels"));
	}

	[Fact]
	public void RenameChecksTheNewNameThenMovesTheLevel()
	{
		SeedCastle();
		// A stats key alone is enough for the rename check to treat "Taken" as in use.
		PreviewLabs.PlayerPrefs.SetString("CustomStats*Taken", "1|00:01");
		Run("wait 1", "tap Create", "tap Castle", "tap Rename", "tap NewNameField", "type ab", "tap Rename");
		Assert.Equal("New name is too short!", Text("MessageText"));
		Run("tap Accept", "tap Castle", "tap Rename", "tap NewNameField", "type Taken", "tap Rename");
		Assert.Equal("New name already in use!", Text("MessageText"));
		// '|' is dropped, so Castle becomes Fortress and keeps its place after Keep in the list.
		Run("tap Accept", "tap Castle", "tap Rename", "tap NewNameField", "type Fort|ress", "tap Rename");
		Assert.Equal("Keep|Fortress", PreviewLabs.PlayerPrefs.GetString("CustomLevels"));
		Assert.Equal(Room(), PreviewLabs.PlayerPrefs.GetString("Fortress\t*Builded"));
		Assert.Equal("1|1", PreviewLabs.PlayerPrefs.GetString("Fortress|*Builded"));
		Assert.Equal("1|00:01", PreviewLabs.PlayerPrefs.GetString("CustomStats*Fortress"));
		// The keys under the old name are removed, not copied.
		Assert.False(PreviewLabs.PlayerPrefs.HasKey("Castle*Builded") || PreviewLabs.PlayerPrefs.HasKey("CustomStats*Castle"));
		Assert.Equal(new[] { "Keep", "Fortress" }, All<LevelTab>().Select(r => r.title.text));
	}

	[Fact]
	public void DeleteRemovesTheLevelAndItsRow()
	{
		SeedCastle();
		Run("wait 1", "tap Create", "tap Castle", "tap Delete Custom");
		Assert.Equal("Keep", PreviewLabs.PlayerPrefs.GetString("CustomLevels"));
		Assert.False(PreviewLabs.PlayerPrefs.HasKey("Castle*Builded") || PreviewLabs.PlayerPrefs.HasKey("Castle\t*Builded") || PreviewLabs.PlayerPrefs.HasKey("Castle|*Builded"));
		Assert.Equal(new[] { "Keep" }, All<LevelTab>().Select(r => r.title.text));
		// Deleting the last custom level removes the CustomLevels key instead of leaving it empty.
		Run("tap Keep", "tap Delete Custom");
		Assert.False(PreviewLabs.PlayerPrefs.HasKey("CustomLevels"));
	}

	[Fact]
	public void CustomLevelPlaysUndoesAndKeepsItsRecord()
	{
		SeedCastle();
		Run("wait 1", "tap My levels", "tap Builded", "tap Keep");
		// Keep has no CustomStats key, so its dialog shows no record.
		Assert.Equal("Level not yet completed..", Text("Stats"));
		Run("tap Play custom", "wait 2");
		Assert.Equal("CustomLevel", Application.loadedLevelName);
		Assert.Equal("Keep", Text("LevelName"));
		// Row 1 is z=4. When the level is played, floor fills the room even though the stored
		// pieces hold none.
		Assert.Equal("#____#", Board()[1]);
		// Swipe right moves the player from (1,1) to (2,1), and Undo puts it back. The next swipe
		// up then pushes the box from (1,2) onto the destination at (1,3).
		Run("wait 2", "swipe right", "tap Undo");
		Assert.Equal(new Vector3(1, 0, 1), GameObject.Find("player").transform.position);
		Run("swipe up");
		Assert.Equal("Level Complete!\n New Record!", Text("WinText"));
		// The record counts 1 move, because the undone step is taken off the count.
		Assert.StartsWith("1|", PreviewLabs.PlayerPrefs.GetString("CustomStats*Keep"));
	}
}
