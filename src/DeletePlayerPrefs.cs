/*
 * Erases every UnityEngine.PlayerPrefs entry once, when the object starts, and logs it.
 */
using System;

[Serializable]
public class DeletePlayerPrefs : UnityEngine.MonoBehaviour
{
	public DeletePlayerPrefs ()
	{
	}

	public virtual void Start ()
	{
		print ("player prefs deleted");
		UnityEngine.PlayerPrefs.DeleteAll ();
	}
}
