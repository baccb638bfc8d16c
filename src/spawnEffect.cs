/*
 * Start records the object's scale and collapses it to zero, and Update grows it back at 10 ×
 * deltaTime, snapping once x is within 0.01. Remove switches to shrinking the parent instead.
 */
using UnityEngine;
using System;

[Serializable]
public class spawnEffect : MonoBehaviour {
	public bool doDestroy = false;
	public Vector3 wantedScale;
	public void Start () {
		wantedScale = this.transform.localScale;
		this.transform.localScale = new Vector3 (0,0,0);
	}
	public void Update () {
		if (Mathf.Abs(this.transform.localScale.x - wantedScale.x) < 0.01f && !doDestroy) this.transform.localScale = wantedScale;
		else if (!doDestroy) this.transform.localScale = Vector3.Lerp (this.transform.localScale,wantedScale , 10 * Time.deltaTime);
		
		// The parent is destroyed once its x scale falls below 0.01, so a parent transform is
		// required.
		if (doDestroy && (Mathf.Abs(this.transform.parent.localScale.x - 0) < 0.01f)) {
			Destroy (this.transform.parent.gameObject);
			return;
		}
		if (doDestroy) this.transform.parent.localScale = Vector3.Lerp (this.transform.parent.localScale, new Vector3 (0,0,0), 10 * Time.deltaTime);
	}
	public void Remove () {
		doDestroy = true;
	}
}
