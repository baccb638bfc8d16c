using System;
using Boo.Lang.Runtime;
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

	/// <summary>
	/// Recreates the saved pieces and player position for Slots.selectedSlot, adding each piece to
	/// Builder.Objects.
	/// </summary>
	public virtual void Load ()
	{
		if (PlayerPrefs.HasKey (Slots.selectedSlot + "\t*Builded")) {
			print (PlayerPrefs.GetString (Slots.selectedSlot + "\t*Builded"));
			string data = PlayerPrefs.GetString (Slots.selectedSlot + "\t*Builded");
			string[] lvl = data.Split (";" [0]);
			string[] coordinates;
			string text1;
			float _x;
			float _z;
			Transform transform1;
			if (lvl.Length > 0) {
				string[] dataArray = lvl;
				int num2 = 0;
				int num3 = dataArray.Length;
				while (num2 < num3) {
					string data2 = dataArray [num2];
					print (data2);
					// Skips the empty first entry that the leading ";" from Save produces.
					if (data2 != string.Empty) {
                        coordinates = data2.Split("|"[0]);
						text1 = string.Empty;
						_x = 0;
						_z = 0;
						text1 = coordinates [0];
						_x = UnityBuiltins.parseFloat (coordinates [1]);
						_z = UnityBuiltins.parseFloat (coordinates [2]);
						transform1 = null;
						string text2 = text1;
						if (text2 == "Box") {
							transform1 = ((Transform)UnityEngine.Object.Instantiate (Box, new Vector3 (_x, Box.position.y, _z), Quaternion.identity));
							transform1.name = "Box";
						} else if (text2 == "Destination") {
							transform1 = ((Transform)UnityEngine.Object.Instantiate (Destination, new Vector3 (_x, Destination.position.y, _z), Quaternion.identity));
							transform1.name = "Destination";
						} else if (text2 == "Wall") {
							transform1 = ((Transform)UnityEngine.Object.Instantiate (Wall, new Vector3 (_x, Wall.position.y, _z), Quaternion.identity));
							transform1.name = "Wall";
						}
						// An unknown name leaves transform1 null, and that null is still added;
						// Save logs such entries as "found null".
						Builder.Objects.Add (transform1);
					}
					num2++;
				}
			}
			Transform transform2 = GameObject.Find ("player").transform;
            string[] coords;
            // The player key is written together with the object list, so it is read here without
            // a separate check.
            coords = PlayerPrefs.GetString(Slots.selectedSlot + "|*Builded").Split("|"[0]);
			float num4 = float.Parse (coords [0]);
			Vector3 position = transform2.position;
			float _position_x = position.x = num4;
			transform2.position = position;
			float num5 = float.Parse (coords [1]);
			Vector3 position2 = transform2.position;
			float _position_z = position2.z = num5;
			transform2.position = position2;

		} else {
			print ("no saves found");
		}
	}
}
