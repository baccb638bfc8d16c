/*
 * Publishes the two inspector-assigned clips through static fields on Start; the last instance to
 * start sets them.
 */
using UnityEngine;
using System;

[Serializable]
public class soundsHolder : MonoBehaviour {
	
	public static AudioClip Button;
	public static AudioClip ErrorSound;
	public AudioClip SButton;
	public AudioClip SErrorSound;
	public void Start () {
		Button = SButton;
		ErrorSound = SErrorSound;
	}
}
