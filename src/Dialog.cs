/*
 * Animates a set of dialog panels through static flags: other code sets dialogId, counted from 1,
 * and then DoIt or DoItBack, and Update consumes each flag once. Opening hides whichever panels
 * are active, activates the chosen panel and grows it toward full size; closing shrinks that panel
 * and deactivates it near zero.
 */
using System;
using UnityEngine;

[Serializable]
public class Dialog : MonoBehaviour
{
	public static string activeTab;
	
	public GameObject[] DialogObject;
	
	public float speed;
	
	public static string Level;
	
	public static int dialogId;
	
	public static string Rating;
	
	public static bool DoIt;
	
	public static bool DoItBack;
	
	private bool SizeUp;
	
	private bool SizeDown;

	public Dialog ()
	{
	}

	public virtual void Start ()
	{
		// All panels start at zero x and y scale, so the first opening grows from nothing.
		GameObject[] dialogs = DialogObject;
		int i = 0;
		int count = dialogs.Length;
		while (i < count) {
			Vector3 startScale = dialogs [i].transform.localScale;
			startScale.x = 0;
			startScale.y = 0;
			dialogs [i].transform.localScale = startScale;
			i++;
		}
	}

	public virtual void Update ()
	{
		if (DoIt) {
			OpenDialog ();
			DoIt = false;
		}
		if (DoItBack) {
			CloseDialog ();
			DoItBack = false;
		}
		if (SizeUp) {
			DialogObject [dialogId - 1].transform.localScale = new Vector3 (Mathf.Lerp (DialogObject [dialogId - 1].transform.localScale.x, 1, speed * Time.deltaTime), Mathf.Lerp (DialogObject [dialogId - 1].transform.localScale.y, 1, speed * Time.deltaTime), 1);
			// Lerp never reaches 1, so the scale is snapped to 1 once x passes 0.995.
			if (DialogObject [dialogId - 1].transform.localScale.x > 0.995f) {
				SizeUp = false;
				Vector3 fullScale = DialogObject [dialogId - 1].transform.localScale;
				fullScale.x = 1;
				DialogObject [dialogId - 1].transform.localScale = fullScale;
				Vector3 localScale = DialogObject [dialogId - 1].transform.localScale;
				localScale.y = 1;
				DialogObject [dialogId - 1].transform.localScale = localScale;
			}
		}
		if (SizeDown) {
			DialogObject [dialogId - 1].transform.localScale = new Vector3 (Mathf.Lerp (DialogObject [dialogId - 1].transform.localScale.x, 0, speed * Time.deltaTime), Mathf.Lerp (DialogObject [dialogId - 1].transform.localScale.y, 0, speed * Time.deltaTime), 1);
			if (DialogObject [dialogId - 1].transform.localScale.x < 0.05f) {
				SizeDown = false;
				DialogObject [dialogId - 1].SetActiveRecursively (false);
			}
		}
	}

	public virtual void OpenDialog ()
	{
		GameObject[] dialogs = DialogObject;
		int i = 0;
		int count = dialogs.Length;
		while (i < count) {
			if (dialogs [i].active) {
				dialogs [i].transform.localScale = new Vector3 (0, 0, 1);
				dialogs [i].SetActiveRecursively (false);
			}
			i++;
		}
		// dialogId must lie in 1..DialogObject.Length; dialogId 2 opens DialogObject[1].
		DialogObject [dialogId - 1].SetActiveRecursively (true);
		SizeDown = false;
		SizeUp = true;
	}

	public virtual void CloseDialog ()
	{
		// Clearing SizeUp stops a half-finished opening, so the two animations never fight over
		// the scale.
		SizeUp = false;
		SizeDown = true;
	}
}
