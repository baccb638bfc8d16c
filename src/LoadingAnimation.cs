using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Slides the object between local y 0 and 1 and deactivates it once it reaches 1.
/// </summary>
[Serializable]
public class LoadingAnimation : MonoBehaviour
{
	private float speed;
	
	private bool go;
	
	private int destination;

	public LoadingAnimation ()
	{
		this.speed = 6;
	}

	/// <summary>
	/// Only an exact y of 0 or 1 picks a new destination; any other y keeps the previous one.
	/// </summary>
	public virtual void OnEnable ()
	{
		if (base.transform.localPosition.y == 1) {
			this.destination = 0;
		} else if (base.transform.localPosition.y == 0) {
			this.destination = 1;
		}
		this.go = false;
		this.StartCoroutine_Auto (this.gogo ());
	}

	public virtual IEnumerator gogo ()
	{
		// Starting from 0 the slide waits one second before moving; starting from 1 it moves on
		// the next frame.
		if (base.transform.localPosition.y == 0) {
			yield return new WaitForSeconds ((float)1);
		}
		this.go = true;
	}

	public virtual void Update ()
	{
		if (this.go) {
			// Lerp only approaches the target, so within 0.005 it snaps to it to finish.
			if (Mathf.Abs ((float)base.transform.localPosition.y - (float)this.destination) < (float)0.005) {
				Vector3 localPosition = base.transform.localPosition;
				float _localPosition_y = localPosition.y = this.destination;
				base.transform.localPosition = localPosition;
				if (base.transform.localPosition.y == 1) {
					base.gameObject.SetActiveRecursively (false);
				}
			} else {
				float num = Mathf.Lerp ((float)base.transform.localPosition.y, (float)((float)this.destination), Time.deltaTime * this.speed);
				Vector3 localPosition2 = base.transform.localPosition;
				float _localPosition_y2 = localPosition2.y = num;
				base.transform.localPosition = localPosition2;
			}
		}
	}
}
