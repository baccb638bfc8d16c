/*
 * Switches the box texture each frame: a one-unit raycast straight down that hits an object named
 * Destination at the box's exact x and z selects PlacedBoxTexture, and anything else selects
 * BoxTexture.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildingBox : MonoBehaviour
{
	public Renderer thebox;
	
	public Texture BoxTexture;
	
	public Texture PlacedBoxTexture;

	public BuildingBox ()
	{
	}

	public virtual void Update ()
	{
		RaycastHit raycastHit = default(RaycastHit);
		if (Physics.Raycast (base.transform.position, -base.transform.up, out raycastHit, 1) && (raycastHit.transform.gameObject.name == "Destination") && (raycastHit.transform.position == new Vector3 (base.transform.position.x, raycastHit.transform.position.y, base.transform.position.z))) {
			this.thebox.material.mainTexture = PlacedBoxTexture;
		} else {
			this.thebox.material.mainTexture = BoxTexture;
		}
	}
}
