/*
 * After a half-second delay started in Start, orbits the object each physics step around a
 * vertical axis through its parent's x and z at its own height, turning speed degrees per second.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class rotation : MonoBehaviour {
	public float speed = 0;
	public bool started = false;
	
	public void Start () {
		StartCoroutine(delay());
	}
	
	public IEnumerator delay() {
		yield return new WaitForSeconds (0.5f);
		started = true;
	}
	
	public void FixedUpdate () {
		// Inside FixedUpdate, Time.deltaTime returns the fixed step. The call needs a parent
		// transform.
		if (started) this.transform.RotateAround(new Vector3(this.transform.parent.position.x,this.transform.position.y,this.transform.parent.position.z), Vector3.up, -speed * Time.deltaTime);
	}
}
