/*
 * Runs a touch-driven level editor: it rebuilds any saved layout for the selected slot, places or
 * removes pieces where the player taps, lets the player figure be moved, and saves the result.
 * Every placed or loaded piece is kept in the static Objects list, which Save serialises and
 * GenerateFloor scans. The piece names Wall, Box and Destination tie placement, Save and
 * BuilderLoader.Load together, so clones are renamed as they are created. The static Type chooses
 * which prefab a tap builds, while Delete and finish switch the tap behaviour.
 */
using System;
using PreviewLabs;
using UnityScript.Lang;
using UnityEngine;
using Array = UnityScript.Lang.Array;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

[Serializable]
public class Builder : MonoBehaviour
{
	public Camera viewcamera;
	
	public GameObject loading;
	
	public static Transform Type;
	
	public BuilderLoader Loader;
	
	private bool CollisionChecking;
	
	public GUIText ErrorInfo;
	
	public GUIText InfoText;
	
	private bool pickPlayerPos;
	
	public Transform floorTile;
	
	public Array floorBlocks = new Array ();
	
	private RaycastHit ray;
	
	private Transform Wall;
	
	private int wallLayer = 256;
	
	public static bool finish;
	
	public static bool Delete;

	public static Array Objects = new Array ();

	public virtual void Awake ()
	{
		if (PlayerPrefs.HasKey (Slots.selectedSlot + "\t*Builded")) {
			this.Loader.Load ();
		}
		finish = false;
		Delete = false;
	}

	public virtual void Update ()
	{
		if (!finish) {
			if (Input.touchCount > 0) {
				Touch touch = Input.touches [0];
				Ray touchRay = Camera.main.ScreenPointToRay (Input.touches [0].position);
				RaycastHit raycastHit = default(RaycastHit);
					
				// Only the first frame of a touch counts, so holding a finger down places or
				// deletes one piece.
				if (Physics.Raycast (touchRay, out raycastHit) && (touch.phase == TouchPhase.Began)) {
					if (Delete && !pickPlayerPos) {
						if ((raycastHit.collider.gameObject.name == "Wall") || (raycastHit.collider.gameObject.name == "Box") || (raycastHit.collider.gameObject.name == "Destination")) {
							Sounds.PlaySound ("destroy");
							raycastHit.collider.gameObject.BroadcastMessage ("Remove");
						}
					} else if (!Delete && !pickPlayerPos) {
						if ((raycastHit.collider.gameObject.name == "Ground") || (raycastHit.collider.gameObject.name == "Destination")) {
							Transform piece;
							if (raycastHit.collider.gameObject.name == "Ground") {
								Sounds.PlaySound ("build");
								// Snaps the hit point to the integer grid in x and z and keeps the
								// prefab's own height; a hit at (3.4, 0, 6.6) builds at (3, y, 7).
								piece = ((Transform)UnityEngine.Object.Instantiate (Type, new Vector3 (Mathf.Round (raycastHit.point.x), Type.position.y, Mathf.Round (raycastHit.point.z)), Quaternion.identity));
								switch (piece.name) {
								case "BuildingWall(Clone)":
									piece.name = "Wall";
									break;
								case "BuildingBox(Clone)":
									piece.name = "Box";
									break;
								case "BuildingDestination(Clone)":
									piece.name = "Destination";
									break;
								}
								Builder.Objects.Add (piece);
							} else if ((raycastHit.collider.gameObject.name == "Destination") && (Type.name == "BuildingBox")) {
								Sounds.PlaySound ("build");
								piece = ((Transform)UnityEngine.Object.Instantiate (Type, new Vector3 (Mathf.Round (raycastHit.point.x), Type.position.y, Mathf.Round (raycastHit.point.z)), Quaternion.identity));
								piece.name = "Box";
								Builder.Objects.Add (piece);
							}
						}
					}
					// Runs before the player check below, so the tap that moves the player ends
					// pick mode, and tapping the player again while picking turns pick mode off.
					if (pickPlayerPos && ((raycastHit.collider.gameObject.name == "Ground") || (raycastHit.collider.gameObject.name == "Destination"))) {
						GameObject.Find ("player").transform.position = new Vector3 (Mathf.Round (raycastHit.point.x), 0, Mathf.Round (raycastHit.point.z));
						pickPlayerPos = false;
					}
					if (raycastHit.collider.gameObject.name == "player") {
						if (pickPlayerPos) {
							pickPlayerPos = false;
						} else {
							pickPlayerPos = true;
						}
					}
				}
			}
			if (pickPlayerPos) {
				InfoText.text = "Pick player position..";
			} else {
				InfoText.text = string.Empty;
			}
		}
	}

	public virtual void Save ()
	{
		print ("saving " + Objects.length + " objects...");
		int boxes = 0;
		int destinations = 0;
		int i = Objects.length;
		Transform piece;
		while (i > 0) {
			piece = (Transform)Objects [i - 1];
			if (piece != null) {
				if (piece.name == "Box") {
					boxes++;
				}
				if (piece.name == "Destination") {
					destinations++;
				}
			} else {
				print ("found null");
			}
			i--;
		}
		// Checks run in order: 3 destinations with 2 boxes fail the first test, while 0
		// destinations with any number of boxes reach the second.
		if (destinations > boxes) {
			this.ErrorInfo.text = "Too little boxes \n to complete level!";
			// Turning the text off and on again re-fires OnEnable on its components even when it
			// is already showing.
			this.ErrorInfo.gameObject.active = false;
			this.ErrorInfo.gameObject.active = true;
			LevelDialog.DoItBack = true;
		} else if (destinations == 0) {
			this.ErrorInfo.text = "The level requires \n at least 1 destination";
			this.ErrorInfo.gameObject.active = false;
			this.ErrorInfo.gameObject.active = true;
			LevelDialog.DoItBack = true;
		} else {
			this.loading.SetActiveRecursively (true);
			string data = null;
			int j = Objects.length;
			while (j > 0) {
				piece = (Transform)Objects [j - 1];
				if (piece != null) {
					// Entries are written from the end of Objects back to the start, each as
					// name|x|z.
					string entry = piece.name + "|" + piece.position.x + "|" + piece.position.z;
					// data starts as null, not empty, so this branch always runs and the string
					// begins with ";"; Load skips the empty first piece.
					if ((data != string.Empty) || (j == 1)) {
						data = data + ";" + entry;
					} else {
						data = data + entry;
					}
				} else {
					print ("found null");
				}
				j--;
			}
			PlayerPrefs.SetString (Slots.selectedSlot + "\t*Builded", data);
			// Objects is static and would otherwise carry this scene's pieces into the next one.
			Objects.Clear ();

			Transform player = GameObject.Find ("player").transform;
			PlayerPrefs.SetString (Slots.selectedSlot + "|*Builded", player.position.x + "|" + player.position.z);

			// The layout and the player position live under separate keys so Load can read them
			// apart; the plain *Builded key marks a slot already appended to the pipe-separated
			// CustomLevels list, so each slot is listed once.
			if (!PlayerPrefs.HasKey (Slots.selectedSlot + "*Builded")) {
				if (PlayerPrefs.HasKey ("CustomLevels")) {
					string customLevels = PlayerPrefs.GetString ("CustomLevels");
					PlayerPrefs.SetString ("CustomLevels", customLevels + "|" + Slots.selectedSlot);
				} else {
					PlayerPrefs.SetString ("CustomLevels", Slots.selectedSlot);
				}
				PlayerPrefs.SetString (Slots.selectedSlot + "*Builded", "true");
			}
			PlayerPrefs.Flush ();
			Application.LoadLevel ("Menu");
		}
	}

	public virtual void GenerateFloor ()
	{
		print ("Deleting existing floor");
		if (floorBlocks.length >= 1) {
			int j = floorBlocks.length;
			while (j > 0) {
				Transform tile = (Transform)floorBlocks [j - 1];
				UnityEngine.Object.Destroy (tile.gameObject);
				j--;
			}
			floorBlocks.Clear ();
		}
		print ("Generating floor");
		int i = Objects.length;
		while (i > 0) {
			Wall = (Transform)Objects [i - 1];
			// Only a wall that has another wallLayer wall up to 13 units to its right, more than 1
			// unit away, can bound a strip of floor; Wall and ray stay in fields for DoFloor to
			// read.
			if ((Wall != null) && Wall.name == "Wall" && Physics.Raycast (Wall.position, Wall.right, out ray, 13, wallLayer) && (ray.distance > 1)) {
				DoFloor ();
			}
			i--;
		}
	}

	/// <summary>
	/// Fills the row between Wall and the wall that ray hit, but only if every cell in between has
	/// a wall within 13 units both forward and back. Example: walls at x=2 and x=5 on the same z
	/// test x=3 and x=4 and, if both are enclosed, place tiles at those two x values.
	/// </summary>
	public virtual void DoFloor ()
	{
		Vector3 wallPosition = Wall.position;
		Vector3 endWallPosition = ray.transform.position;
		Transform tile = null;
		bool isInside = true;
		float testX = wallPosition.x + 1;
		RaycastHit raycastHit = default(RaycastHit);
		while (testX < endWallPosition.x && isInside) {
			print ("testing position");
			if (Physics.Raycast (new Vector3 (testX, wallPosition.y, wallPosition.z), Vector3.forward, out raycastHit, 13, wallLayer)) {
				print ("found wall up");
				if (Physics.Raycast (new Vector3 (testX, wallPosition.y, wallPosition.z), -Vector3.forward, out raycastHit, 13, wallLayer)) {
					print ("found wall down");
				} else {
					print ("wall not found down");
					isInside = false;
				}
			} else {
				print ("wall not found up");
				isInside = false;
			}
			testX++;
		}
		if (isInside) {
			print ("not inside objects are 0");
			float tileX = wallPosition.x + 1;
			while (tileX < endWallPosition.x) {
				tile = ((Transform)UnityEngine.Object.Instantiate (floorTile, new Vector3 (tileX, floorTile.position.y, wallPosition.z), Quaternion.identity));
				floorBlocks.Add (tile);
				tileX++;
			}
		}
	}
}
