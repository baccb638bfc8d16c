/*
 * Touch button for a GUI texture: it shows the down image while the first touch is held on it and
 * runs its Task when that touch ends still on it. Action switches on the Task string, reads Text
 * as a dialog id or a scene name, and drives other scripts through their static fields, such as
 * LevelDialog, Game, LevelControl and Builder.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GuiButton : MonoBehaviour
{
	public string Task;
	public string Text;
	public GameObject @object;
	public Texture UpImage;
	public Texture DownImage;
	private bool isClicked = false;
	
	
	public virtual void Update () 
	{
		
		
		// Only the first touch is checked; sliding off the texture or lifting the finger clears
		// isClicked, so a press that started elsewhere or left the button does not fire.
		if(Input.touchCount > 0) 
		{
			Touch touch = Input.touches[0];
			
			// Is it on me? (individual touching)
			if (guiTexture.HitTest(touch.position)) 
			{
				// Finally tap action
				if(touch.phase == TouchPhase.Began) isClicked = true;
				if(touch.phase == TouchPhase.Ended && isClicked == true) 
				{
					guiTexture.texture = UpImage;
					StartCoroutine(Action());
				}
			} else isClicked = false;
		} else isClicked = false;
		
		if(isClicked) guiTexture.texture = DownImage;
		else guiTexture.texture = UpImage;
					
	}
	public virtual IEnumerator Action() 
	{
	switch (Task)
	{
		
			case "Menu":
			{
				if (Game.LevelCompleted == false)
				{
					// Text must parse as an integer here and in the Back and finish cases, or
					// int.Parse throws.
					LevelDialog.dialogId = int.Parse(Text);
					LevelDialog.DoIt = true;
				}
				break;
			}
			
			case "Undo":
			{
				if (Game.LevelCompleted == false)
				{
				LevelDialog.activePlayer.SendMessage("StepBack");
				}
				break;
			}
			
			case "Next Level":
			{
				// The scene-loading cases activate object and its children, then wait two seconds
				// inside the coroutine before loading, so the object shows during the wait.
				@object.SetActiveRecursively(true);
				yield return new WaitForSeconds(2);
				// Game.Destinations is static and survives the load, so it is emptied before the
				// reload fills it again.
				Game.Destinations.Clear();
				
				// Below level 75 the current scene is reloaded with the next level number; from
				// level 75 the button goes to the Menu scene.
				if(LevelControl.CurLevel<75)
				{
					LevelControl.CurLevel = LevelControl.CurLevel + 1;
					Dialog.Level = LevelControl.CurLevel.ToString();
					Application.LoadLevel(Application.loadedLevel);
				}
				else Application.LoadLevel("Menu");
				break;
			}	
			
			case "Restart":
			{
			
				@object.SetActiveRecursively(true);
				yield return new WaitForSeconds(2);
				Game.Destinations.Clear();
				Application.LoadLevel(Application.loadedLevel);
				break;
			}
			
			case "Quit Yes":
			{
				@object.SetActiveRecursively(true);
				yield return new WaitForSeconds(2);
				Application.LoadLevel("Menu");
				break;
			}
			
			case "Back":
			{
				LevelDialog.dialogId = int.Parse(Text);
				LevelDialog.DoItBack = true;
				
				break;
			}
			//Save
			case "Save":
			{
			GameObject.Find("Gameplay").SendMessage("Save");
				break;
			}	
			
			case "loadlevel":
			{
				@object.SetActiveRecursively(true);
				yield return new WaitForSeconds(2);
				Application.LoadLevel(Text);
				break;
			}

			case "finish":
			{
				LevelDialog.dialogId = int.Parse(Text);
				LevelDialog.DoIt = true;
				Builder.finish = true;
				break;
			}

		}
		}
		
}
