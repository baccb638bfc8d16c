/*
 * Slides this object by 35 units per page toward the static WantedPage, which the page buttons
 * change. It hides the left arrow on page 1 and the right arrow on lastPage, and shows that page's
 * texture.
 */
using UnityEngine;

[System.Serializable]
public class LevelsMenu : MonoBehaviour {

	public GameObject Left;
	public GameObject Right;
	public float speed;

	public int lastPage;
	public static int WantedPage;

	public Renderer PageShow;
	public Texture[] PageTextures;

	public virtual void OnEnable () {
		Right.active = false;
		Left.active = false;
		WantedPage = 1;
	}

	public virtual void Update () {
		// Page 1 targets x 0 and page 3 targets x -70. The lerp is snapped onto the target once it
		// is within 0.01.
		int wantedWay = (0 -(WantedPage-1))*35;
		var pos = transform.position;
		pos.x = Mathf.Lerp(transform.position.x ,wantedWay, Time.deltaTime*speed);
		transform.position = pos;
		if(Mathf.Abs(transform.position.x - wantedWay)<0.01f){
			pos = transform.position;
			pos.x = wantedWay;
			transform.position = pos;
		}

		if(WantedPage==lastPage){
			Right.active = false;
		}else{
			Right.active = true;
		}

		if(WantedPage==1){
			Left.active = false;
		}else{
			Left.active = true;
		}

		// WantedPage is 1-based, so PageTextures needs at least lastPage entries.
		PageShow.material.mainTexture = PageTextures[WantedPage-1];

	}

}
