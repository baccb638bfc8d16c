/*
 * Drags a Content transform vertically by touch and eases it toward a target clamped between
 * maxPos and minPos. It shrinks two edge gradients near the limits and places and fades a
 * scrollbar. UpdateBar must run after minPos is set, because it fixes the bar's size, startPos and
 * endPos, which Update relies on.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class scroll : MonoBehaviour {
	public Transform Content;
	public float maxPos = 0;
	public float minPos = 0;
	public bool isScrolling = false;
	public float startScrollYPos;
	public float ContentStart;
	public float wantedPos = 0;
	public bool didScroll = false;
	public Transform lowGradient;
	public Transform highGradient;
	public float contentHeight;
	public Transform ObjectToScroll;
	public float ObjectStartPos = 0;
	private float startPos;
	private float endPos;
	private float numberNeeded;
	private float a;
	private float b;
	public float testValue;
	private bool transparentBar = false;
	private bool ddd = false;
	private float speed = 50;
	public void OnEnable () {
		didScroll = false;
		// Each enable snaps Content to world y 0 and aims there, discarding the previous scroll.
		Content.position = new Vector3 (Content.position.x,0,Content.position.z);
		wantedPos = Content.position.y;
	}
	
	/// <summary>
	/// Sizes the bar to the share of content that is visible: with minPos 30.8 the content is 61.6
	/// high, so the bar is half of 30.8. Starts it fully transparent.
	/// </summary>
	public void UpdateBar () {
		ObjectStartPos = 0;
		contentHeight = 30.8f + minPos;
		float scaler = contentHeight/30.8f;
		ObjectToScroll.localScale = new Vector3( ObjectToScroll.localScale.x, 30.8f/scaler, ObjectToScroll.localScale.z);
		ObjectToScroll.localPosition = new Vector3 (ObjectToScroll.localPosition.x, 16.3f-ObjectToScroll.localScale.y, ObjectToScroll.localPosition.z);
		startPos = ObjectToScroll.localPosition.y;
		endPos = -14.5f;
		ObjectToScroll.gameObject.renderer.material.color = new Color(ObjectToScroll.gameObject.renderer.material.color.r,ObjectToScroll.gameObject.renderer.material.color.g,ObjectToScroll.gameObject.renderer.material.color.b,0);
		transparentBar = true;
	}
			
	public void ResetPos () {
		wantedPos = 0;
	}
	
	public void Update () {
		
		if (Input.touchCount > 0) {
			var touch = Input.touches[0];
			var ray = Camera.main.ScreenPointToRay(Input.touches[0].position);

			RaycastHit hit;
			// Only touches that hit the layers in this mask drive scrolling; a touch that misses
			// stops the current drag.
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, 22528)) {
				if (touch.phase == TouchPhase.Began) didScroll = false;
				// The first Moved frame only records the anchor (hit y and content y) and does not
				// move anything yet.
				if (touch.phase == TouchPhase.Moved && !isScrolling) {
					didScroll = true;
					isScrolling = true;
					startScrollYPos = hit.point.y;
					ContentStart = Content.position.y;
				}
				else if (touch.phase == TouchPhase.Moved && isScrolling) {
					didScroll = true;
					if (hit.point.y < startScrollYPos && Content.position.y < minPos) {
						// The target is offset from ContentStart by the distance dragged, e.g.
						// anchor 5, hit 3 and ContentStart 2 give wantedPos 4.
						wantedPos = ContentStart + Mathf.Abs(hit.point.y - startScrollYPos);
					}
					if (hit.point.y >= startScrollYPos && Content.position.y > maxPos) wantedPos = ContentStart - Mathf.Abs(hit.point.y - startScrollYPos);
				}
				else if (touch.phase == TouchPhase.Ended) {
					isScrolling = false;
				}
			}
			else {
				isScrolling = false;
			}
			// Ending a touch anywhere starts delay, which restarts the fade one second later.
			if (touch.phase == TouchPhase.Ended)
            	StartCoroutine(delay());
		}
		
		// Keeps the target inside maxPos..minPos whatever the drag produced: minPos is how far the
		// content may rise.
		if (wantedPos >= minPos) wantedPos = minPos;
		else if (wantedPos <= maxPos) wantedPos = maxPos;
		if (Content != null) {

			Content.position = new Vector3 (
				Content.position.x, 
				Mathf.Lerp (Content.position.y, wantedPos, speed * Time.deltaTime), 
				Content.position.z);
			// Within 0.5 of a limit, the gradient's height becomes twice the distance, e.g. 0.2
			// away gives 0.4, shrinking to 0 at the limit.
			if (Mathf.Abs(Content.position.y - minPos) < 0.5f) lowGradient.localScale = new Vector3 ( 1, Mathf.Abs(Content.position.y - minPos)*2,1);
			else lowGradient.localScale = new Vector3 ( 1, 1,1);
			if (Mathf.Abs(Content.position.y - maxPos) < 0.5f) highGradient.localScale = new Vector3 ( 1, Mathf.Abs(Content.position.y - maxPos)*2,1);
			else highGradient.localScale = new Vector3 ( 1, 1,1);
			// The bar moves only when the content is taller than the 30.8 view, which means minPos
			// is above 0.
			if (contentHeight > 30.8f) {
				testValue = Content.localPosition.y/100/(-minPos/32.25f/100);
				float c = startPos - endPos;
				// Together with testValue this reduces to startPos + (startPos - endPos) * localY
				// / minPos, so the bar's offset grows in proportion to Content's local y relative
				// to minPos.
				var a = startPos - testValue*(c/32.25f);
				ObjectToScroll.localPosition = new Vector3(ObjectToScroll.localPosition.x, a, ObjectToScroll.localPosition.z);
			}
			// While dragging, the bar stays fully opaque; otherwise, once fading is set, its alpha
			// eases toward 0.
			if (isScrolling) transparentBar = false;
			if (transparentBar) ObjectToScroll.gameObject.renderer.material.color = new Color (
					ObjectToScroll.gameObject.renderer.material.color.r, 
					ObjectToScroll.gameObject.renderer.material.color.g, 
					ObjectToScroll.gameObject.renderer.material.color.b, 
					Mathf.Lerp(ObjectToScroll.gameObject.renderer.material.color.a,0f,2 * Time.deltaTime));
			else ObjectToScroll.gameObject.renderer.material.color = new Color (
					ObjectToScroll.gameObject.renderer.material.color.r, 
					ObjectToScroll.gameObject.renderer.material.color.g, 
					ObjectToScroll.gameObject.renderer.material.color.b, 
					1);
			// Content that fits the view (minPos 0) forces the bar invisible, overriding the fade
			// result every frame.
			if (minPos == 0) ObjectToScroll.gameObject.renderer.material.color = new Color (
					ObjectToScroll.gameObject.renderer.material.color.r, 
					ObjectToScroll.gameObject.renderer.material.color.g, 
					ObjectToScroll.gameObject.renderer.material.color.b, 
					0);
		}
		
	}
	public IEnumerator delay() {
		yield return new WaitForSeconds (1);
		transparentBar = true;
	}
}
