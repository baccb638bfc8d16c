/*
 * Turns a touch that begins on this object's collider into a page step, raising or lowering
 * LevelsMenu.WantedPage by one. Each tap enlarges the button by 20% in x and z, then eases it back
 * to the size it had in Awake.
 */
using UnityEngine;

[System.Serializable]
public class LevelsPageButton : MonoBehaviour {

	public bool isRight;
	public Texture Up;
	public AudioClip TheSound;
	
	bool canBeClicked;
	float wantedXSize;
	float wantedZSize;

	public virtual void Awake (){
		wantedXSize = transform.localScale.x;
		wantedZSize = transform.localScale.z;
	}

	public virtual void Update () {
	if (Input.touchCount > 0) {
		
			Touch touch = Input.touches[0];
			// Only the first touch is tested.
			Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit)){
				if(hit.collider.gameObject == gameObject){
					if(touch.phase == TouchPhase.Began){
						transform.localScale = new Vector3(wantedXSize*1.2f ,transform.localScale.y ,wantedZSize*1.2f);
						// No page bound is checked here. LevelsMenu deactivates the arrow at page
						// 1 or lastPage, which stops both its Update and its collider.
						if(isRight)
							LevelsMenu.WantedPage += 1;
						else
							LevelsMenu.WantedPage -= 1;
					}
				}
			}
		}
		if (Input.touchCount == 0) {
			renderer.material.mainTexture = Up;
			canBeClicked = false;		
		}


		// The ease runs every frame at 10*deltaTime, so the 1.2 enlargement fades back within a
		// fraction of a second.
		transform.localScale = new Vector3(Mathf.Lerp(transform.localScale.x, wantedXSize, 10*Time.deltaTime) ,transform.localScale.y ,Mathf.Lerp(transform.localScale.z, wantedZSize, 10*Time.deltaTime));
	}

}
