/*
 * Shows one dialog from DialogObject at a time with a grow and shrink animation. Other code sets
 * the static flags DoIt and DoItBack, and Update consumes each one once per frame. dialogId is
 * 1-based and selects DialogObject[dialogId-1] for both opening and closing, so it must stay the
 * same between an open and its close. OpenDialog hides every visible dialog and starts SizeUp on
 * the chosen one; CloseDialog starts SizeDown, which shrinks that dialog and then deactivates it.
 */
using UnityEngine;

[System.Serializable]
public class LevelDialog : MonoBehaviour {

	public GameObject[] DialogObject;
	public float speed;
	/// <summary>
	/// A value of 0, or one above the array length, makes every indexed access below throw.
	/// </summary>
	public static int dialogId;

	public static bool DoIt;
	public static bool DoItBack;

	bool SizeUp;
	bool SizeDown;

	public static GameObject activePlayer;

	/// <summary>
	/// Clearing both flags on enable drops any request that was set while this object was inactive.
	/// </summary>
	public virtual void OnEnable(){
		DoIt = false;
		DoItBack = false;
	}

	public virtual void Start (){
		foreach(var dialog in DialogObject){
			var scale = dialog.transform.localScale;
			scale.x = 0;
			dialog.transform.localScale = scale;
			scale = dialog.transform.localScale;
			scale.y = 0;
			dialog.transform.localScale = scale;
		}

	}

	public virtual void Update () {
		if(DoIt){
			OpenDialog();
			DoIt = false;
		}

		if(DoItBack){
			CloseDialog();
			DoItBack = false;
		}

		if(SizeUp){
			// Each frame covers the fraction speed*deltaTime of the remaining gap, so the scale
			// only approaches 1. For example, speed 5 at 0.02 s closes 10% per frame, and the
			// scale is snapped to 1 once x reaches 0.995.
			DialogObject[dialogId-1].transform.localScale = new Vector3(Mathf.Lerp(DialogObject[dialogId-1].transform.localScale.x, 1, speed*Time.deltaTime), Mathf.Lerp(DialogObject[dialogId-1].transform.localScale.y, 1, speed*Time.deltaTime), 1);
			if(DialogObject[dialogId-1].transform.localScale.x>=0.995f){
				SizeUp = false;
				var scale = DialogObject[dialogId-1].transform.localScale;
				scale.x = 1;
				DialogObject[dialogId-1].transform.localScale = scale;
				scale = DialogObject[dialogId-1].transform.localScale;
				scale.y = 1;
				DialogObject[dialogId-1].transform.localScale = scale;
			}
		}

		if(SizeDown){
			DialogObject[dialogId-1].transform.localScale = new Vector3(Mathf.Lerp(DialogObject[dialogId-1].transform.localScale.x, 0, speed*Time.deltaTime), Mathf.Lerp(DialogObject[dialogId-1].transform.localScale.y, 0, speed*Time.deltaTime), 1);
			// The lerp toward 0 never arrives, so the shrink ends at 0.05 and the object is
			// deactivated there.
			if(DialogObject[dialogId-1].transform.localScale.x<=0.05f){
				SizeDown = false;
				DialogObject[dialogId-1].SetActiveRecursively(false);
			}
		}

	}

	public virtual void OpenDialog(){
		foreach(var dialog in DialogObject){
			if(dialog.active){
				dialog.transform.localScale = new Vector3(0, 0, 1);
				dialog.SetActiveRecursively(false);
			}
		}
		
		DialogObject[dialogId-1].transform.localScale = new Vector3(0,0,1);
		DialogObject[dialogId-1].SetActiveRecursively(true);
		SizeDown = false;
		SizeUp = true;
	}

	public virtual void CloseDialog(){
		SizeUp = false;
		SizeDown = true;
		// Building goes on once the editor's finish dialog closes.
		Builder.finish = false;
	}

}
