/*
 * Rebuilds the saved level for the selected slot from PlayerPrefs and lays floor tiles between its
 * walls. The slot's tab-joined Builded key holds ';'-separated entries of name|x|z. Each entry
 * becomes a Box, Destination or Wall clone recorded in the static Objects list, and destinations
 * also go to Game.Destinations. A second key joined with '|' holds the player's x|z; Load moves
 * the object named player there and sends it LockPos. GenerateFloor then scans the walls and
 * passes each candidate pair to DoFloor through the shared Wall and ray fields.
 */
using UnityEngine;
using UnityScript.Lang;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

[System.Serializable]
public class LoadSaveObjects : MonoBehaviour {

	public int otherNumber = 130;

	private float xPos;
	private float zPos;
	private string type;

	public Transform Wallo;
	public Transform Destination;
	public Transform Box;
	public Transform floorTile;

	public static Array Objects = new Array();
	public Array floorBlocks = new Array();
	RaycastHit ray;
	Transform Wall;
	int wallLayer = 256;

	public virtual void Awake () {
		// Objects is static and outlives a scene. Clearing it first keeps pieces from an earlier
		// load out of GenerateFloor.
		Objects.Clear();
		if(PlayerPrefs.HasKey(Slots.selectedSlot+"\t*Builded")){
			Game.Destinations.Clear();
			Load();
		}
	}
	
	public virtual void Load () {
		if(PlayerPrefs.HasKey(Slots.selectedSlot+"\t*Builded")){
			print(PlayerPrefs.GetString(Slots.selectedSlot+"\t*Builded"));
			var data = PlayerPrefs.GetString(Slots.selectedSlot+"\t*Builded");
			string[] nodes = data.Split(";"[0]);
		    if(nodes.Length>0){
				foreach(var node in nodes){
						print(node);
					if(node!=string.Empty){
						// Each entry needs at least three fields. An unknown name leaves piece
						// null, which is still added to Objects and later skipped by
						// GenerateFloor's null check.
						string[] fields = node.Split("|"[0]);
						string objectName = string.Empty;
						float x ,z;
						
						objectName = fields[0];
						x = UnityBuiltins.parseFloat(fields[1]);
						z = UnityBuiltins.parseFloat(fields[2]);
						
						Transform piece = null;
						
						switch(objectName){
							case "Box":
							piece = (Transform)Instantiate(Box, new Vector3(x, Box.position.y, z), Quaternion.identity);
							piece.name = "Box";
							break;
							case "Destination":
							piece = (Transform)Instantiate(Destination, new Vector3(x, Destination.position.y, z), Quaternion.identity);
							piece.name = "Destination";
							Game.Destinations.Add(piece.gameObject);
							break;
							case "Wall":
							piece = (Transform)Instantiate(Wallo, new Vector3(x, Wallo.position.y, z), Quaternion.identity);
							piece.name = "Wall";
							break;
						}

						Objects.Add(piece);
						
					}
				}
				
				// GameObject.Find needs an active object named exactly player.
				var player = GameObject.Find("player").transform;
				var playerPos = PlayerPrefs.GetString(Slots.selectedSlot+"|*Builded").Split("|"[0]);
				var pos = player.position;
				pos.x = float.Parse(playerPos[0]);
				pos.z = float.Parse(playerPos[1]);
				player.position = pos;
				player.gameObject.SendMessage("LockPos");
			}
		}else{
			print("no saves found");
		}
		
		GenerateFloor();
	}
	
	public virtual void GenerateFloor(){
		print("Generating floor");
		// Walks Objects from the end. Each Wall casts along its right axis for up to 13 units on
		// wallLayer, and a Wall hit more than 1 unit away marks a gap to fill.
		for(var o = Objects.length; o>0; o--){
			Wall = (Transform)Objects[(o-1)];

			if(Wall!=null && Wall.name == "Wall"){
				if(Physics.Raycast(Wall.position ,Wall.right, out ray ,13 ,wallLayer) && ray.transform.name=="Wall" &&ray.distance>1){
					DoFloor();
				}
			}
		}
		
		
	}

	public virtual void DoFloor (){
		var ourWall = Wall.transform.position;
		var theirWall = ray.transform.position;
		Transform tile = null;
		var inside = true;
		RaycastHit hit;

		// Every unit step between the two walls must hit a wall both forward and backward within
		// 13 units. A single miss marks the row as open, and then no tiles are placed.
		float testX = ourWall.x+1;
		while(testX<theirWall.x && inside!=false){
			print("testing position");
			if(Physics.Raycast(new Vector3(testX, ourWall.y, ourWall.z) ,Vector3.forward ,out hit ,13 ,wallLayer)){
				print("found wall up");
			}else{
				print("wall not found up");
				inside = false;
			}

			if(inside)
			if(Physics.Raycast(new Vector3(testX, ourWall.y, ourWall.z) ,-Vector3.forward ,out hit ,13 ,wallLayer)){
				print("found wall down");
			}else{
				print("wall not found down");
				inside = false;
			}

			testX++;
		}

		if(inside){
		print("not inside objects are 0");
			// Tiles fill every whole step strictly between the walls, on the first wall's z. For
			// example, walls at x 2 and 6 give tiles at 3, 4 and 5.
			for(float i = ourWall.x+1 ; i<theirWall.x ; i++){
				tile = (Transform)Instantiate(floorTile ,new Vector3(i ,floorTile.position.y ,ourWall.z) ,Quaternion.identity);
				floorBlocks.Add(tile);
			}
		}
		
	}
		
}
