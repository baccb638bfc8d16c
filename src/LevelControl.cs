/*
 * Holds the current level number and player progress, and in the Game scene builds the level from
 * a text asset: it spawns boxes, destinations and walls, places the player, then lays floor tiles
 * between walls. Load adds destinations to Game.Destinations and every parsed entry to Objects.
 * GenerateFloor then scans the walls in Objects and calls DoFloor, which reads the Wall and ray
 * fields GenerateFloor has just set, so the two must run in that order. GoToLevel uses the LOADING
 * object captured in Awake.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class LevelControl : MonoBehaviour
{
	static public GameObject LOADING;
	public GameObject loading;
	static public int CurLevel = 1;
	static public int lastLevel = 40;
	
	// Text file with the coordinates for every level
	public TextAsset[] Levels;
	
	// How much levels does the player have unlocked?
	static public int LevelReached;
	
	static public Array Objects = new Array();
	
	public int otherNumber = 130;
	private float xPos;
	private float zPos;
	private string type;

    public virtual void Awake()
    {	
    // A static copy lets the static GoToLevel reach this instance's loading object.
    LOADING = loading;
		// Level 1, plus one for each level in a row that has a record.
		for (LevelReached = 1; PreviewLabs.PlayerPrefs.HasKey("Level*" + LevelReached); LevelReached++) {}
		
		if (Application.loadedLevelName == "Game")
    	{
				// Both lists are static and would still hold the previous level's objects after a
				// reload.
				Game.Destinations.Clear();
				Objects.Clear();
    			Load();
    	} 
		
    }
    
    public virtual void Load()
    {
    //Dealing with the loading the levels
    
    string levelSelected = Levels[CurLevel-1].text;
	// Level text is the player's "x|z" coordinates, a tab, then ";"-separated "Name|x|z" entries,
	// e.g. "Box|3|5" spawns a box at x 3, z 5 at the prefab's own height; CurLevel is 1-based, so
	// level 1 reads Levels[0].
	string[] splits = levelSelected.Split("\t"[0]);
	
	string playerCoords = splits[0];
    	
   	string[] entries = splits[1].Split(";"[0]);
   	
   	if (entries.Length > 0)
		{	
 			foreach (string entry in entries)
			{
			
			print(entry);
				if (entry != string.Empty)
				{
				
					string[] fields = entry.Split("|"[0]);
			        
					string ObjectName = string.Empty;
					float xPos = 0;
					float zPos = 0;
					
					ObjectName = fields[0];
					xPos = UnityBuiltins.parseFloat(fields[1]);
					zPos = UnityBuiltins.parseFloat(fields[2]);
					
					Transform piece = null;
				
					// Unknown names leave piece null, and null is still added to Objects;
					// GenerateFloor skips it.
					switch (ObjectName)
					{
				
					case "Box":
					
					piece = Instantiate(Box, new Vector3(xPos,Box.position.y,zPos), Quaternion.identity) as Transform;
					piece.name = "Box";
					break;
					
					case "Destination":
					piece = Instantiate(Destination, new Vector3(xPos,Destination.position.y,zPos), Quaternion.identity) as Transform;
					piece.name = "Destination";

					// This list feeds Game's completion check.
					Game.Destinations.Add(piece.gameObject);

					break;
					
					case "Wall":
					piece = Instantiate(Wallo, new Vector3(xPos,Wallo.position.y,zPos), Quaternion.identity) as Transform;
					piece.name = "Wall";
					break;
					
					
					}
					
				Objects.Add(piece);
				
				} 
			}
		}

  		Transform player = GameObject.Find("player").transform;
  		
  		string[] coords = playerCoords.Split("|"[0]);
  		Vector3 playerPos = player.position;
  		// x and z are set one at a time, so the player's height stays unchanged.
  		playerPos.x = float.Parse(coords[0]);
  		player.position = playerPos;
  		playerPos = player.position;
  		playerPos.z = float.Parse(coords[1]);
  		player.position = playerPos;

		player.gameObject.SendMessage("LockPos");
		GenerateFloor();

    }
    
	public Transform Wallo;
	public Transform Destination;
	public Transform Box;

	public virtual void GenerateFloor ()
	{
		print("Generating floor");
		
		// Walks Objects from the end, skipping null entries and anything not named "Wall".
		for (int i = Objects.length; i > 0; i--)
		{
			Wall = Objects[i-1] as Transform;
			if (Wall != null && Wall.name == "Wall")
			{
				// Walls are spawned with identity rotation, so right is +x; the ray looks up to 13
				// units along x for the next wall, and a hit farther than 1 unit means there is
				// room for floor between the two walls.
				if (Physics.Raycast(Wall.position, Wall.right, out ray, 13, wallLayer))
				{
	
					if (ray.distance > 1)
					{
					DoFloor();
					
					}
				}
			}
		}
	}
	
	private RaycastHit ray;
	private Transform Wall;
	/// <summary>
	/// Layer mask passed to every floor raycast, so only objects on the matching layer count as
	/// walls.
	/// </summary>
	private int wallLayer = 256;
	public Transform floorTile;
	public Array floorBlocks = new Array();

	public virtual void DoFloor()
	{
		Vector3 CurWallPos = Wall.transform.position;
		Vector3 EndWallPos = ray.transform.position;
		
		bool isInside = true;
		
		Transform tile = null;
		
		RaycastHit hit;
	
		// Each cell between the two walls must have a wall within 13 units both forward and back
		// along z; the first open side stops the loop and no tiles are placed, e.g. walls at x 2
		// and 6 test x 3, 4 and 5.
		for (float testPos = CurWallPos.x + 1; testPos < EndWallPos.x && isInside; testPos = testPos + 1)
		{
			print ("testing position");
			if (Physics.Raycast(new Vector3(testPos,CurWallPos.y,CurWallPos.z), Vector3.forward, out hit, 13, wallLayer))
			{
				print ("found wall up");
			}
			else
			{
				print ("wall not found up");
				isInside = false;			
			}
			
			if (isInside == true)
			{
				if (Physics.Raycast(new Vector3(testPos,CurWallPos.y,CurWallPos.z), -Vector3.forward, out hit, 13, wallLayer))
				{
					print ("found wall down");
				}
				else
				{
					print ("wall not found down");
					isInside = false;			
				}
			}
		}
		
		if (isInside == true)
		{
		print ("not inside objects are 0"); 
			// A row enclosed at every cell gets one tile per whole x step between the walls, at
			// this wall's z.
			for (float testPos = CurWallPos.x + 1; testPos < EndWallPos.x; testPos = testPos + 1)
			{
				tile = Instantiate(floorTile, new Vector3(testPos,floorTile.position.y,CurWallPos.z), Quaternion.identity) as Transform;
				floorBlocks.Add(tile);	
			}
		}	
	}
	
	public static void GoToLevel(string level)
	{
	// LOADING is only set in Awake, so an instance must have woken before this is called.
	LOADING.SetActiveRecursively(true);
	Application.LoadLevel(level);
	
	}
}
