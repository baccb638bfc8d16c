/*
 * Data holder whose level and rating MenuButton copies into Dialog when the tab is opened.
 */
using UnityEngine;

[System.Serializable]
public class NetLevelTab : MonoBehaviour
{
    public TextMesh title;
    public string level;
    public string rating;
}
