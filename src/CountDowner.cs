/*
 * Plays a 3, 2, 1, GO! countdown each time the object is enabled, one step every half second, then
 * sets LevelTimer.timerStart and deactivates itself.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class CountDowner : MonoBehaviour
{
	public CountDowner ()
	{
	}

	public virtual void OnEnable ()
	{
		StartCountDown ();
	}

	public virtual void StartCountDown ()
	{
		this.StartCoroutine_Auto (this.CountDown ());
	}

	public virtual IEnumerator CountDown ()
	{
		TextMesh text = (TextMesh)GetComponent (typeof(TextMesh));
		yield return new WaitForSeconds (0.5f);
		text.text = "3";
		// Each step jumps the scale to 0.5, and Update eases it back toward 0.4 by 10*deltaTime of
		// the gap per frame, so every new label pops slightly larger and then settles.
		base.transform.localScale = new Vector2 (0.5f, 0.5f);
		yield return new WaitForSeconds (0.5f);
		text.text = "2";
		base.transform.localScale = new Vector2 (0.5f, 0.5f);
		yield return new WaitForSeconds (0.5f);
		text.text = "1";
		base.transform.localScale = new Vector2 (0.5f, 0.5f);
		yield return new WaitForSeconds (0.5f);
		text.text = "GO!";
		base.transform.localScale = new Vector2 (0.5f, 0.5f);
		yield return new WaitForSeconds (0.5f);
		LevelTimer.timerStart = true;
		base.gameObject.SetActiveRecursively (false);
	}

	public virtual void Update ()
	{
		float x = Mathf.Lerp (base.transform.localScale.x, 0.4f, 10 * Time.deltaTime);
		Vector3 localScale = base.transform.localScale;
		localScale.x = x;
		base.transform.localScale = localScale;
		float y = Mathf.Lerp (base.transform.localScale.y, 0.4f, 10 * Time.deltaTime);
		Vector3 localScale2 = base.transform.localScale;
		localScale2.y = y;
		base.transform.localScale = localScale2;
	}
}
