/*
 * Slides the object between local y 0 and 1 each time it is enabled: from 1 it heads to 0 at once,
 * and from 0 it waits one second and then heads to 1. Update eases y by 6*deltaTime of the gap per
 * frame, snaps within 0.005, and deactivates the object on arriving at 1.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class LoadingAnimation : MonoBehaviour
{
	private float speed;
	
	private bool sliding;
	
	private int destination;

	public LoadingAnimation ()
	{
		this.speed = 6;
	}

	public virtual void OnEnable ()
	{
		if (base.transform.localPosition.y == 1) {
			this.destination = 0;
		} else if (base.transform.localPosition.y == 0) {
			this.destination = 1;
		}
		this.sliding = false;
		this.StartCoroutine_Auto (this.SlideAfterDelay ());
	}

	public virtual IEnumerator SlideAfterDelay ()
	{
		if (base.transform.localPosition.y == 0) {
			yield return new WaitForSeconds (1);
		}
		this.sliding = true;
	}

	public virtual void Update ()
	{
		if (this.sliding) {
			if (Mathf.Abs (base.transform.localPosition.y - this.destination) < 0.005f) {
				Vector3 localPosition = base.transform.localPosition;
				localPosition.y = this.destination;
				base.transform.localPosition = localPosition;
				if (base.transform.localPosition.y == 1) {
					base.gameObject.SetActiveRecursively (false);
				}
			} else {
				float y = Mathf.Lerp (base.transform.localPosition.y, this.destination, Time.deltaTime * this.speed);
				Vector3 localPosition2 = base.transform.localPosition;
				localPosition2.y = y;
				base.transform.localPosition = localPosition2;
			}
		}
	}
}
