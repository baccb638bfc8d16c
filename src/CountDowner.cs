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
		COMON ();
	}

	/// <summary>
	/// Starts the 3, 2, 1, GO sequence; the level timer starts half a second after GO.
	/// </summary>
	public virtual void COMON ()
	{
		this.StartCoroutine_Auto (this.CountDown ());
	}

	public virtual IEnumerator CountDown ()
	{
		TextMesh text = (TextMesh)GetComponent (typeof(TextMesh));
		yield return new WaitForSeconds ((float)0.5);
		text.text = "3";
		// Each number appears at 0.5 scale, and Update shrinks it toward 0.4, so every step gives
		// a small pulse.
		base.transform.localScale = new Vector2 ((float)0.5, (float)0.5);
		yield return new WaitForSeconds ((float)0.5);
		text.text = "2";
		base.transform.localScale = new Vector2 ((float)0.5, (float)0.5);
		yield return new WaitForSeconds ((float)0.5);
		text.text = "1";
		base.transform.localScale = new Vector2 ((float)0.5, (float)0.5);
		yield return new WaitForSeconds ((float)0.5);
		text.text = "GO!";
		base.transform.localScale = new Vector2 ((float)0.5, (float)0.5);
		yield return new WaitForSeconds ((float)0.5);
		LevelTimer.timerStart = true;
		base.gameObject.SetActiveRecursively (false);
	}

	public virtual void Update ()
	{
		float num1 = Mathf.Lerp (base.transform.localScale.x, (float)0.4, 10 * Time.deltaTime);
		Vector3 localScale = base.transform.localScale;
		float _localScale_x = localScale.x = num1;
		base.transform.localScale = localScale;
		float num2 = Mathf.Lerp (base.transform.localScale.y, (float)0.4, 10 * Time.deltaTime);
		Vector3 localScale2 = base.transform.localScale;
		float _localScale_y = localScale2.y = num2;
		base.transform.localScale = localScale2;
	}
}
