/*
 * Shows a GUI text at full opacity each time it is enabled, waits three seconds, then fades it out
 * frame by frame and deactivates its object once it is nearly transparent, so enabling it again
 * restarts the cycle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeOut : MonoBehaviour
{
	private float speed = 3; 
	private bool fading;
	
	public virtual void OnEnable () 
	{
		Color startColor = guiText.material.color;
		startColor.a = 1;
		guiText.material.color = startColor;
		fading = false;
		StartCoroutine(FadeAfterDelay());
	}
	
	public virtual IEnumerator FadeAfterDelay()
	{
		yield return new WaitForSeconds(3);
		
		fading = true;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
	
		if(fading){
		if(Mathf.Abs(guiText.material.color.a-0) >= 0.005f)
		{
		// Each frame alpha moves a fraction deltaTime*speed of the way to zero, e.g. 3/60 = 5% at
		// 60 frames per second, so it only nears zero and the 0.005 cutoff ends the fade.
		float alpha = Mathf.Lerp(guiText.material.color.a, 0, Time.deltaTime * speed);
				Color fadeColor = guiText.material.color;
				fadeColor.a = alpha;
				guiText.material.color = fadeColor;
				}
		 		else
				 {
				 	gameObject.active = false;
				 }
		}
	}
}
