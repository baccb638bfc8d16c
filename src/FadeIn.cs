/*
 * Fades the object's material from transparent to opaque each time it is enabled, moving alpha by
 * 3*deltaTime of the remaining gap per frame, and deactivates the object once alpha is within
 * 0.005 of 1.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeIn : MonoBehaviour
{
	private float speed;
	
	private bool fading;

	public FadeIn ()
	{
		this.speed = 3;
	}

	public virtual void OnEnable ()
	{
		Color color = base.gameObject.renderer.material.color;
		color.a = 0;
		base.gameObject.renderer.material.color = color;
		this.fading = false;
		this.StartFade ();
	}

	public virtual void StartFade ()
	{
		this.fading = true;
	}

	public virtual void Update ()
	{
		if (this.fading) {
			if (Mathf.Abs (base.gameObject.renderer.material.color.a - 1) < 0.005f) {
				base.gameObject.active = false;
			} else {
				float alpha = Mathf.Lerp (base.gameObject.renderer.material.color.a, 1, Time.deltaTime * this.speed);
				Color color = base.gameObject.renderer.material.color;
				color.a = alpha;
				base.gameObject.renderer.material.color = color;
			}
		}
	}
}
