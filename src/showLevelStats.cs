/*
 * On enable, shows the saved best result for the level number in Dialog.Level on this object's
 * TextMesh. The save key prefix comes from the first flag set, checked in the order isPre,
 * isCustom, isDownloaded; with no flag set, the text is left unchanged.
 */
using UnityEngine;
using System;

[Serializable]
public class showLevelStats : MonoBehaviour {
	
	public bool isPre;
	public bool isCustom;
	public bool isDownloaded;
	public void OnEnable () {
		TextMesh text = (TextMesh)this.GetComponent("TextMesh");
		if (isPre) {
			if (PreviewLabs.PlayerPrefs.HasKey ("Level*" + Dialog.Level)) {
				// "|"[0] is the '|' character, so a stored "12|3" becomes "Best score: 12 moves\n
				// in 3 minutes". A value without '|' leaves split[1] out of range.
				string[] split = PreviewLabs.PlayerPrefs.GetString ("Level*" + Dialog.Level).Split("|"[0]);
				text.text = "Best score: " + split[0] + " moves\n in " + split[1] + " minutes";
			}
			else text.text = "Level not yet completed..";
		}
		else if (isCustom) {
			if (PreviewLabs.PlayerPrefs.HasKey ("CustomStats*" + Dialog.Level)) {
				string[] split = PreviewLabs.PlayerPrefs.GetString ("CustomStats*" + Dialog.Level).Split("|"[0]);
				text.text = "Best score: " + split[0] + " moves\n in " + split[1] + " minutes";
			}
			else text.text = "Level not yet completed..";
		}
		else if (isDownloaded) {
			if (PreviewLabs.PlayerPrefs.HasKey ("DownloadedStats*" + Dialog.Level)) {
				string[] split = PreviewLabs.PlayerPrefs.GetString ("DownloadedStats*" + Dialog.Level).Split("|"[0]);
				text.text = "Best score: " + split[0] + " moves\n in " + split[1] + " minutes";
			}
			else text.text = "Level not yet completed..";
		}
	}
}
