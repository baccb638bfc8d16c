/*
 * On enable, applies this object's minPos to the shared scroll and refreshes its bar.
 */
using UnityEngine;

[System.Serializable]
public class Index : MonoBehaviour
{
	public scroll scroll;
	public float minPos;
	public virtual void OnEnable()
	{
	scroll.minPos = minPos;
	scroll.UpdateBar();
	}
	
}
