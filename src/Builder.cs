using System;
using Boo.Lang.Runtime;
using PreviewLabs;
using UnityScript.Lang;
using UnityEngine;
using Array = UnityScript.Lang.Array;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// Level editor: taps place, delete or move the player, and Save writes the layout to PlayerPrefs
/// for the selected slot.
/// </summary>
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
		// The key holding the object list uses a tab before "*Builded"; the player position uses
		// "|" and the slot-registered flag uses no separator.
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
				Touch touch1 = Input.touches [0];
				Ray ray1 = Camera.main.ScreenPointToRay (Input.touches [0].position);
				RaycastHit raycastHit = default(RaycastHit);
					
				if (Physics.Raycast (ray1, out raycastHit) && (touch1.phase == TouchPhase.Began)) {
					if (Delete && !pickPlayerPos) {
						if ((raycastHit.collider.gameObject.name == "Wall") || (raycastHit.collider.gameObject.name == "Box") || (raycastHit.collider.gameObject.name == "Destination")) {
							Sounds.PlaySound ("destroy");
							// Each removable piece handles "Remove" itself.
							raycastHit.collider.gameObject.BroadcastMessage ("Remove");
						}
					} else if (!Delete && !pickPlayerPos) {
						if ((raycastHit.collider.gameObject.name == "Ground") || (raycastHit.collider.gameObject.name == "Destination")) {
							Transform transform1;
							if (raycastHit.collider.gameObject.name == "Ground") {
								Sounds.PlaySound ("build");
								// X and z round to the grid; y comes from the prefab, so every
								// piece sits at its template height.
								transform1 = ((Transform)UnityEngine.Object.Instantiate (Type, new Vector3 (Mathf.Round (raycastHit.point.x), Type.position.y, Mathf.Round (raycastHit.point.z)), Quaternion.identity));
								string text1 = transform1.name;
								switch (text1) {
								case "BuildingWall(Clone)":
									transform1.name = "Wall";
									break;
								case "BuildingBox(Clone)":
									transform1.name = "Box";
									break;
								case "BuildingDestination(Clone)":
									transform1.name = "Destination";
									break;
								}
								Builder.Objects.Add (transform1);
							} else if ((raycastHit.collider.gameObject.name == "Destination") && (Type.name == "BuildingBox")) {
								Sounds.PlaySound ("build");
								transform1 = ((Transform)UnityEngine.Object.Instantiate (Type, new Vector3 (Mathf.Round (raycastHit.point.x), Type.position.y, Mathf.Round (raycastHit.point.z)), Quaternion.identity));
								transform1.name = "Box";
								Builder.Objects.Add (transform1);
							}
						}
					}
					if (pickPlayerPos && ((raycastHit.collider.gameObject.name == "Ground") || (raycastHit.collider.gameObject.name == "Destination"))) {
						GameObject.Find ("player").transform.position = new Vector3 (Mathf.Round (raycastHit.point.x), 0, Mathf.Round (raycastHit.point.z));
						pickPlayerPos = false;
					}
					// Tapping the player toggles position-picking, so a second tap cancels it.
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
		int num = 0;
		int num2 = 0;
		int num3 = Objects.length;
		Transform transform;
		while (num3 > 0) {
			object obj1 = Objects [num3 - 1];
			if (!(obj1 is Transform)) {
				obj1 = RuntimeServices.Coerce (obj1, typeof(Transform));
			}
			transform = ((Transform)obj1);
			if (transform != null) {
				if (transform.name == "Box") {
					num++;
				}
				if (transform.name == "Destination") {
					num2++;
				}
			} else {
				print ("found null");
			}
			num3--;
		}
		// Needs at least as many boxes as destinations and at least one destination; otherwise the
		// message is shown and the dialog closed.
		if (num2 > num) {
			this.ErrorInfo.text = "Too little boxes \n to complete level!";
			// Toggling active off then on restarts the error text's OnEnable effects.
			this.ErrorInfo.gameObject.active = false;
			this.ErrorInfo.gameObject.active = true;
			LevelDialog.DoItBack = true;
		} else if (num2 == 0) {
			this.ErrorInfo.text = "The level requires \n at least 1 destination";
			this.ErrorInfo.gameObject.active = false;
			this.ErrorInfo.gameObject.active = true;
			LevelDialog.DoItBack = true;
		} else {
			this.loading.SetActiveRecursively (true);
			string text1 = (string)null;
			int num4 = Objects.length;
			// Entries are written from the last object to the first, each as "name|x|z", joined by
			// ";".
			while (num4 > 0) {
				object obj2 = Objects [num4 - 1];
				if (!(obj2 is Transform)) {
					obj2 = RuntimeServices.Coerce (obj2, typeof(Transform));
				}
				transform = ((Transform)obj2);
				if (transform != null) {
					string text2 = transform.name + "|";
					Vector3 position = transform.position;
					string text3 = text2 + position.x + "|";
					Vector3 position2 = transform.position;
					string text4 = text3 + position2.z;
					// text1 starts as null, not empty, so this branch always runs and the string
					// begins with ";"; Load skips the empty first piece.
					if ((text1 != string.Empty) || (num4 == 1)) {
						text1 = text1 + ";" + text4;
					} else {
						text1 = text1 + text4;
					}
				} else {
					print ("found null");
				}
				num4--;
			}
			PlayerPrefs.SetString (Slots.selectedSlot + "\t*Builded", text1);
			// Objects is static, so it is cleared here before the Menu scene loads.
			Objects.Clear ();

			Transform player = GameObject.Find ("player").transform;
			string text7 = Slots.selectedSlot + "|*Builded";
			Vector3 position3 = player.position;
			string text8 = position3.x + "|";
			Vector3 position4 = player.position;
			PlayerPrefs.SetString (text7, text8 + position4.z);

			// The slot joins "CustomLevels" only on its first save, so saving again does not add a
			// duplicate.
			if (!PlayerPrefs.HasKey (Slots.selectedSlot + "*Builded")) {
				if (PlayerPrefs.HasKey ("CustomLevels")) {
					string text10 = PlayerPrefs.GetString ("CustomLevels");
					PlayerPrefs.SetString ("CustomLevels", text10 + "|" + Slots.selectedSlot);
				} else {
					PlayerPrefs.SetString ("CustomLevels", Slots.selectedSlot);
				}
				PlayerPrefs.SetString (Slots.selectedSlot + "*Builded", "true");
			}
			// Flush writes the values to disk before the scene changes.
			PlayerPrefs.Flush ();
			Application.LoadLevel ("Menu");
		}
	}

	public virtual void GenerateFloor ()
	{
		print ("Deleting existing floor");
		if (floorBlocks.length >= 1) {
			int num = floorBlocks.length;
			while (num > 0) {
				object obj1 = floorBlocks [num - 1];
				if (!(obj1 is Transform)) {
					obj1 = RuntimeServices.Coerce (obj1, typeof(Transform));
				}
				Transform transform = ((Transform)obj1);
				UnityEngine.Object.Destroy (transform.gameObject);
				num--;
			}
			floorBlocks.Clear ();
		}
		print ("Generating floor");
		int num2 = Objects.length;
		while (num2 > 0) {
			Builder builder = this;
			object obj2 = Objects [num2 - 1];
			if (!(obj2 is Transform)) {
				obj2 = RuntimeServices.Coerce (obj2, typeof(Transform));
			}
			builder.Wall = ((Transform)obj2);
			// Casts along +x from each wall on layer 8 only, up to 13 units; a hit farther than
			// one unit leaves a gap to fill.
			if ((Wall != null) && Wall.name == "Wall" && Physics.Raycast (Wall.position, Wall.right, out ray, 13, wallLayer) && (ray.distance > 1)) {
				DoFloor ();
			}
			num2--;
		}
	}

	/// <summary>
	/// Fills the row between Wall and the hit wall only if every cell has a wall both ahead and
	/// behind within 13 units.
	/// </summary>
	public virtual void DoFloor ()
	{
		Vector3 position = ((Transform)Wall).position;
		Vector3 position2 = ray.transform.position;
		Transform transform = (Transform)null;
		bool flag1 = true;
		float num1 = position.x + 1;
		RaycastHit raycastHit = default(RaycastHit);
		while (num1 < position2.x && flag1 != false) {
			print ("testing position");
			if (Physics.Raycast (new Vector3 (num1, position.y, position.z), Vector3.forward, out raycastHit, 13, wallLayer)) {
				print ("found wall up");
				if (Physics.Raycast (new Vector3 (num1, position.y, position.z), -Vector3.forward, out raycastHit, 13, wallLayer)) {
					print ("found wall down");
				} else {
					print ("wall not found down");
					flag1 = false;
				}
			} else {
				print ("wall not found up");
				flag1 = false;
			}
			num1++;
		}
		if (flag1) {
			print ("not inside objects are 0");
			float num2 = position.x + 1;
			while (num2 < position2.x) {
				transform = ((Transform)UnityEngine.Object.Instantiate (floorTile, new Vector3 (num2, floorTile.position.y, position.z), Quaternion.identity));
				floorBlocks.Add (transform);
				num2++;
			}
		}
	}
}
