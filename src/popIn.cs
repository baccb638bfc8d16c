/*
 * Gives an object a brief widening when it is enabled. OnEnable records the current x and z scale
 * as targets and enlarges both by 8%; Update then eases each axis back and leaves y unchanged.
 */
using UnityEngine;
using System;

[Serializable]
public class popIn : MonoBehaviour {
	
	private float xScale;
	private float zScale;
	
	public void OnEnable () {
		
		// Targets are taken from whatever scale the object has at enable time, so disabling it
		// mid-animation makes the partly enlarged scale the new target.
		xScale = this.transform.localScale.x;
		zScale = this.transform.localScale.z;
		
		this.transform.localScale = new Vector3 (
			xScale * 1.08f, 
			this.transform.localScale.y, 
			zScale * 1.08f);
	}
	
	public void Update () {
		
		// Lerp with t = deltaTime closes about 1.7% of the gap per frame at 60 fps; with target 1
		// and start 1.08, the axis snaps to 1 once it drops below 1.01.
		if (Mathf.Abs (
			this.transform.localScale.x - xScale) < 0.01f) this.transform.localScale = new Vector3 (
				xScale, 
				this.transform.localScale.y, 
				this.transform.localScale.z);
		else {
			print (xScale.ToString ());
			this.transform.localScale = new Vector3 (
			Mathf.Lerp (this.transform.localScale.x, 
				xScale,
				1 * Time.deltaTime), 
			this.transform.localScale.y, 
			this.transform.localScale.z);
		}
		if (Mathf.Abs (this.transform.localScale.z - zScale) < 0.01f) this.transform.localScale = new Vector3 (
			this.transform.localScale.x, 
			this.transform.localScale.y, 
			zScale);
		else this.transform.localScale = new Vector3 (
			this.transform.localScale.x, 
			this.transform.localScale.y, 
			Mathf.Lerp (this.transform.localScale.z, 
				zScale,
				1 * Time.deltaTime));
	}
}
