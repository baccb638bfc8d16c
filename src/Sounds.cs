/*
 * Copies the five inspector-assigned audio sources into static fields on Start, so any code can
 * trigger them by name through PlaySound without holding a reference. PlaySound needs a Sounds
 * component to have started first, because until then the static fields are unset.
 */
using UnityEngine;
using System;

[Serializable]
public class Sounds : MonoBehaviour {
	
	public AudioSource buttonClick;
	public AudioSource build;
	public AudioSource destroy;
	public AudioSource moveblock;
	public AudioSource win;
	
	/// <summary>
	/// The statics are shared by every instance, so if several Sounds components exist, the last
	/// one to run Start decides which sources play.
	/// </summary>
	public static AudioSource buttonClickS;
	public static AudioSource buildS;
	public static AudioSource destroyS;
	public static AudioSource moveblockS;
	public static AudioSource winS;
	
	public void Start () {
		buttonClickS = buttonClick;
		buildS = build;
		destroyS = destroy;
		moveblockS = moveblock;
		winS = win;
	}
	
	/// <summary>
	/// Only "button", "build", "destroy" and "win" play; any other name is silently ignored.
	/// </summary>
	public static void  PlaySound (string sound) {
		switch (sound) {
			case "button":
				buttonClickS.Play();
				break;
			case "build":
				buildS.Play();
				break;
			case "destroy":
				destroyS.Play();
				break;
			case "win":
				winS.Play();
				break; 
		}
	}
	
}
