/*
 * Every frame, shows LevelTimer.textTime after "Time - " in the GUIText cached in Awake.
 */
using UnityEngine;
using System;

[Serializable]
public class showTime : MonoBehaviour {
	private GUIText text;
	
	public void Awake () {
		text = (GUIText)this.GetComponent(typeof(GUIText));
	}
	public void Update () {
		text.text = "Time - " + LevelTimer.textTime;
	}
}
