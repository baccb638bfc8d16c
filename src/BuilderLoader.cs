/*
 * Rebuilds the editor layout of the selected slot from the string Builder.Save wrote. The layout
 * is split on ';' into entries and each entry on '|' into name, x and z; a known name has its
 * prefab cloned at that x and z with the prefab's own height, and every result joins
 * Builder.Objects so Save and GenerateFloor see it. Afterwards the player is moved to the x|z pair
 * stored under the separate player key.
 */
using System;
using PreviewLabs;
using UnityScript.Lang;
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

[Serializable]
public class BuilderLoader : MonoBehaviour
{
	public Transform Wall;
	
	public Transform Destination;
	
	public Transform Box;

	public virtual void Load ()
	{
		if (PlayerPrefs.HasKey (Slots.selectedSlot + "\t*Builded")) {
			print (PlayerPrefs.GetString (Slots.selectedSlot + "\t*Builded"));
			string data = PlayerPrefs.GetString (Slots.selectedSlot + "\t*Builded");
			// The leading ';' that Save writes yields an empty first entry, which the check below
			// skips.
			string[] entries = data.Split (";" [0]);
			string[] coordinates;
			string objectName;
			float x;
			float z;
			Transform piece;
			if (entries.Length > 0) {
				int i = 0;
				int count = entries.Length;
				while (i < count) {
					string entry = entries [i];
					print (entry);
					if (entry != string.Empty) {
                        coordinates = entry.Split("|"[0]);
						objectName = string.Empty;
						x = 0;
						z = 0;
						// Each entry must carry three fields in the order Save writes them: name,
						// x, z.
						objectName = coordinates [0];
						x = UnityBuiltins.parseFloat (coordinates [1]);
						z = UnityBuiltins.parseFloat (coordinates [2]);
						piece = null;
						if (objectName == "Box") {
							piece = ((Transform)UnityEngine.Object.Instantiate (Box, new Vector3 (x, Box.position.y, z), Quaternion.identity));
							piece.name = "Box";
						} else if (objectName == "Destination") {
							piece = ((Transform)UnityEngine.Object.Instantiate (Destination, new Vector3 (x, Destination.position.y, z), Quaternion.identity));
							piece.name = "Destination";
						} else if (objectName == "Wall") {
							piece = ((Transform)UnityEngine.Object.Instantiate (Wall, new Vector3 (x, Wall.position.y, z), Quaternion.identity));
							piece.name = "Wall";
						}
						// An unknown name leaves piece null, and that null is still added;
						// Save logs such entries as "found null".
						Builder.Objects.Add (piece);
					}
					i++;
				}
			}
			// Only x and z are restored; the player's y stays as it is.
			Transform player = GameObject.Find ("player").transform;
            string[] coords;
            coords = PlayerPrefs.GetString(Slots.selectedSlot + "|*Builded").Split("|"[0]);
			float playerX = float.Parse (coords [0]);
			Vector3 position = player.position;
			position.x = playerX;
			player.position = position;
			float playerZ = float.Parse (coords [1]);
			Vector3 position2 = player.position;
			position2.z = playerZ;
			player.position = position2;

		} else {
			print ("no saves found");
		}
	}
}
