/*
 * Holds one list row's title, status renderer and level key, which LevelList fills in.
 */
using UnityEngine;

[System.Serializable]
public class LevelTab : MonoBehaviour {
	
	public TextMesh title;
	public Renderer status;
	public string level;
}
