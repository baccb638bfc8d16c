/*
 * Watches the destination list that level loading fills and, once every listed destination reports
 * Boxed, runs the win sequence once: it pauses the timer, stores a best-steps record, clears the
 * list and asks LevelDialog for the win dialog. The counters and the destination list are static,
 * so they outlive a scene load, which is why Awake resets the counters.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Game : MonoBehaviour
{
	static public int StepsTaken = 0;
	static public int PushesMade = 0;
	
	static public Array Destinations = new Array();
	
	static public bool LevelCompleted = false;
	
	public GUIText WinText;
	
	public virtual void Awake()
	{
		LevelCompleted = false;
		StepsTaken = 0;
		PushesMade = 0;
	}
	
	public virtual void Update()
	{

		// Get the number of destinations
		int totalCount = Game.Destinations.length;
		
		// And create a counter for the ROBs
		int curCount = 0;
		
		foreach (GameObject go in Game.Destinations)
		{
			// A null entry still counts toward totalCount but can never add to curCount.
			if (go != null)
			{
				Destination dest = (Destination)go.GetComponent("Destination");
				if (dest.Boxed)
				{
					curCount = curCount + 1;
				}
			}
		
		}
		
		if (curCount == totalCount)
		{
			// LevelCompleted keeps Win from running again on later frames while the counts stay
			// equal.
			if (LevelCompleted == false)
			{
				Win();
			}
		}
	}
	
	
	public virtual void Win ()
	{
		LevelCompleted = true;
		LevelTimer.timerPause = true;
		Sounds.PlaySound("win");
		string key = null;

		// The scene name picks the record key prefix; any other scene leaves key null, and the
		// concatenation then uses Dialog.Level alone.
		if (Application.loadedLevelName == "Game"){
			key = "Level*";
		}
		else if (Application.loadedLevelName == "CustomLevel"){
			key  = "CustomStats*";
		}
		else if (Application.loadedLevelName == "DownloadedLevel"){
			key  = "DownloadedStats*";
		}

		if(PreviewLabs.PlayerPrefs.HasKey(key + Dialog.Level))
		{	
			string record = PreviewLabs.PlayerPrefs.GetString(key +Dialog.Level);
			// Records are stored as "steps|time"; e.g. a stored "12|..." is replaced when
			// StepsTaken is 10, but kept when StepsTaken is 12 or more.
			string[] steps = record.Split("|"[0]);
			
			if(StepsTaken< int.Parse(steps[0])){	
			PreviewLabs.PlayerPrefs.SetString(key + Dialog.Level,StepsTaken.ToString() +"|"+LevelTimer.textTime); 
			WinText.text = "Level Complete!\n New Record!";
			}
			else WinText.text = "Level Complete!";
					
		}
		else {	
			PreviewLabs.PlayerPrefs.SetString(key +Dialog.Level,StepsTaken.ToString() +"|"+LevelTimer.textTime); 
			WinText.text = "Level Complete!\n New Record!";
		}
		
		
		PreviewLabs.PlayerPrefs.Flush();
		// The static list is emptied so this level's objects are not counted in the next scene.
		Destinations.Clear();
		
		// Load the Win dialog
		LevelDialog.dialogId = 3;
		LevelDialog.DoIt = true;
	}
	
}
