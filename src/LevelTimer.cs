/*
 * Counts elapsed play time into the static textTime as mm:ss. Setting timerStart begins timing
 * from Time.time. timerPause only freezes the display; startTime is kept, so time spent paused
 * still counts after resuming.
 */
using UnityEngine;

[System.Serializable]
public class LevelTimer : MonoBehaviour {

	float startTime;
	public static string textTime;

	public static bool timerStart;
	public static bool timerPause;

	bool started;
	bool firstStart;

	public virtual void Awake () {
		textTime = "00:00";
		timerPause = false;
		// The countdown starts the timer; starting it here too restarted it on the first pause.
		timerStart = false;
	}

	public virtual void Update () {
		if(timerStart && !started){
			startTime = Time.time;
			started = true;
			timerStart = false;
			firstStart = true;
		}

		if(timerPause)
			started = false;

		if(firstStart && !timerPause && !started)
			started = true;

		if(started && !timerPause){
			var t = Time.time - startTime;
			// For example, t = 75.3 gives minutes 1 and seconds 15, shown as 01:15.
			var minutes = (int)(t/60);
			var seconds = (int)(t%60);
			var fraction = (int)((t*100)%100);

			textTime = string.Format("{0:00}:{1:00}" ,minutes ,seconds ,fraction);

		}
	}

}
