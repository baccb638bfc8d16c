using System;
using UnityEngine;

/// <summary>
/// Resets the material alpha to 0 on each enable, fades it in, then deactivates the object.
/// </summary>
[Serializable]
public class FadeIn : MonoBehaviour
{
	private float speed;
	
	private bool go;

	public FadeIn ()
	{
		this.speed = 3;
	}

	public virtual void OnEnable ()
	{
		int a = 0;
		Color color = base.gameObject.renderer.material.color;
		float _color_a = color.a = a;
		base.gameObject.renderer.material.color = color;
		this.go = false;
		this.gogo ();
	}

	public virtual void gogo ()
	{
		this.go = true;
	}

	public virtual void Update ()
	{
		if (this.go) {
			// Close to full alpha the object turns off, so the fade runs again only on the next
			// enable.
			if (Mathf.Abs ((float)base.gameObject.renderer.material.color.a - (float)1) < (float)0.005) {
				base.gameObject.active = false;
			} else {
				float num = Mathf.Lerp ((float)base.gameObject.renderer.material.color.a, (float)1, Time.deltaTime * this.speed);
				Color color = base.gameObject.renderer.material.color;
				float _color_a = color.a = num;
				base.gameObject.renderer.material.color = color;
			}
		}
	}
}
