/*
 * Each frame sets Boxed to whether a two-unit raycast upward hits an object named Box at exactly
 * this tile's x and z.
 */
using System;
using UnityEngine;

[Serializable]
public class Destination : MonoBehaviour
{
	public bool Boxed;
	public Destination ()
	{
	}

	public virtual void Update ()
	{
		RaycastHit raycastHit = default(RaycastHit);
		if (Physics.Raycast (base.transform.position, base.transform.up, out raycastHit, 2) && (raycastHit.transform.gameObject.name == "Box") && (raycastHit.transform.position == new Vector3 (base.transform.position.x, raycastHit.transform.position.y, base.transform.position.z))) {
			this.Boxed = true;
		} else {
			this.Boxed = false;
		}
	}
}
