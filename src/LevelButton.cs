/*
 * Level-select tile in a 3D menu: once per enable it shows its number if LevelControl.LevelReached
 * reaches LevelNumber, or a lock otherwise. It handles touches by raycasting from the main camera,
 * and a press that begins and ends on its own collider plays a sound and, if the level is
 * unlocked, sets the current level and loads the Game scene.
 */
using UnityEngine;

[System.Serializable]
public class LevelButton : MonoBehaviour
{
	
	
	public int LevelNumber;
	public TextMesh NumberIndicator;
	public GameObject Lock;
	public bool Unlocked = false;

	public Texture Up;
	public Texture Down;
	public AudioClip UnlockedSound;
	public AudioClip LockedSound;
	private bool canBeClicked = false;
	
	private bool Checked = false;
	
	public virtual void OnEnable () {
	
	// Resetting Checked makes the lock state refresh each time the tile is enabled.
	Checked = false;

	}
	
	public virtual void Update () 
	{
		
		if (Checked == false) {
			
			
			if(LevelControl.LevelReached >= LevelNumber)
			{
			Unlocked = true;
			NumberIndicator.active = true;
			NumberIndicator.text = LevelNumber.ToString();
			Lock.active = false;
			}
			
			else 
			{
			Unlocked = false;
			NumberIndicator.active = false;
			Lock.active = true;
			}
			
			Checked = true;
			}
	
	
	
	
		if(Input.touchCount > 0) 
		{
			Touch touch = Input.touches[0];
			Ray ray = Camera.main.ScreenPointToRay (Input.touches[0].position);
			RaycastHit rayhit;	
			// A touch whose ray hits nothing leaves the texture and canBeClicked as they are until
			// all touches end.
			if (Physics.Raycast(ray, out rayhit))
			{
				if(rayhit.collider.gameObject == this.gameObject) 
				{
					if(touch.phase == TouchPhase.Began) 
					{
						canBeClicked = true;
						renderer.material.mainTexture = Down;
					}
					if(touch.phase == TouchPhase.Ended && canBeClicked == true) 
					{
						canBeClicked = false;
						if(Unlocked == true)
						{
							AudioSource.PlayClipAtPoint(UnlockedSound,Camera.main.transform.position);
							LevelControl.CurLevel = LevelNumber;
							Dialog.Level = LevelNumber.ToString();
							LevelControl.GoToLevel("Game");
						}
						else AudioSource.PlayClipAtPoint(LockedSound,Camera.main.transform.position);
						
						renderer.material.mainTexture = Up;
					}
				}
				else{
				renderer.material.mainTexture = Up;
				canBeClicked = false;
				}	
				
			}
		}
		// With no touches the tile goes back to its up state.
		if(Input.touchCount == 0) 
		{
			renderer.material.mainTexture = Up;
			canBeClicked = false;
		}
		
	}
}
