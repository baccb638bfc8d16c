/*
 * Turns single-finger swipes into one-cell moves of a shared block and eases that block toward its
 * target. Update reads the first touch, locks each swipe to its dominant axis, and calls Move at
 * most once per axis after the finger travels minSwipeDist. Move shifts the static wantedX or
 * wantedY target by one unit only if a one-unit raycast from the block finds nothing in the way.
 * Update then lerps the block's x toward wantedX and its z toward wantedY, snapping within 0.01,
 * and reports progress through the static Moving flag. Block, wantedX, wantedY and Moving are
 * static, so every instance shares one block and one target.
 */
using System;
using UnityEngine;

[Serializable]
public class BlockController : MonoBehaviour
{
	public static Transform Block;
	
	/// <summary>
	/// Target for the block's z position, not its y; Move changes it in whole units.
	/// </summary>
	public static float wantedY;
	
	public static float wantedX;

    public float speed;

    public Vector2 startPos;
	
	public float minSwipeDist;
	
	public bool couldBeSwipeY;
	
	public bool couldBeSwipeX;
	
	public static bool Moving;

	public BlockController ()
	{
	}

	public virtual void Awake ()
	{
		// Static fields outlive scene loads, so Awake clears them; until something assigns Block,
		// Update moves nothing.
		Moving = false;
		Block = null;
	}

	public virtual void Update ()
	{
		if (iPhoneInput.touchCount > 0) {
			iPhoneTouch touch = iPhoneInput.touches [0];
			switch (touch.phase) {
			case iPhoneTouchPhase.Began:
				this.couldBeSwipeY = true;
				this.couldBeSwipeX = true;
                this.startPos = touch.position;
				break;
			case iPhoneTouchPhase.Moved:
				float swipeDistVertical = Mathf.Abs (touch.position.y - this.startPos.y);
				float swipeDistHorizontal = Mathf.Abs (touch.position.x - this.startPos.x);
				// Whichever axis has moved further rules out the other, and a tie rules out Y.
				// Example: start (100,100), now (130,110), minSwipeDist 20: vertical 10 is less
				// than horizontal 30, so couldBeSwipeY is cleared, then 30 >= 20 with a positive
				// sign calls Move("East").
				if (swipeDistVertical > swipeDistHorizontal) {
					this.couldBeSwipeX = false;
				} else {
					this.couldBeSwipeY = false;
				}
				if (this.couldBeSwipeY && (Mathf.Abs (touch.position.y - this.startPos.y) >= this.minSwipeDist)) {
					float swipeValue = Mathf.Sign (touch.position.y - this.startPos.y);
					if (swipeValue == 1) {
						this.Move ("North");
					} else {
						this.Move ("South");
					}
					this.couldBeSwipeY = false;
				}
				if (this.couldBeSwipeX && (Mathf.Abs (touch.position.x - this.startPos.x) >= this.minSwipeDist)) {
					float swipeValue = Mathf.Sign (touch.position.x - this.startPos.x);
					if (swipeValue == 1) {
						this.Move ("East");
					} else {
						this.Move ("West");
					}
					this.couldBeSwipeX = false;
				}
				break;
			case iPhoneTouchPhase.Ended:
				this.couldBeSwipeY = false;
				this.couldBeSwipeX = false;
				break;
			}
		}
		if (Block != null) {
			// Each frame covers the fraction speed*deltaTime of the remaining gap, so the block
			// slows near the target and never lands on it exactly; the 0.01 snaps below make the
			// equality test reachable.
			float x = Mathf.Lerp (Block.position.x, BlockController.wantedX, this.speed * Time.deltaTime);
			Vector3 position0 = Block.position;
			position0.x = x;
			Block.position = position0;
			float z = Mathf.Lerp (Block.position.z, BlockController.wantedY, this.speed * Time.deltaTime);
			Vector3 position1 = Block.position;
			position1.z = z;
			Block.position = position1;
			if (Mathf.Abs (Block.position.x - BlockController.wantedX) < 0.01f) {
				Vector3 position = Block.position;
				position.x = BlockController.wantedX;
				Block.position = position;
			}
			if (Mathf.Abs (Block.position.z - BlockController.wantedY) < 0.01f) {
				Vector3 position2 = Block.position;
				position2.z = BlockController.wantedY;
				Block.position = position2;
			}
			if ((Block.position.x == BlockController.wantedX) && (Block.position.z == BlockController.wantedY)) {
				BlockController.Moving = false;
			} else {
				BlockController.Moving = true;
				return;
			}
		}
	}

	public virtual void Move (string direction)
	{
		RaycastHit raycastHit = default(RaycastHit);
		switch (direction) {
		case "North":
			if (!Physics.Raycast (Block.position, Block.forward, out raycastHit, 1)) {
				BlockController.wantedY = BlockController.wantedY + 1;
			}
			break;
		case "South":
			if (!Physics.Raycast (Block.position, -Block.forward, out raycastHit, 1)) {
				BlockController.wantedY = BlockController.wantedY - 1;
			}
			break;
		case "East":
			if (!Physics.Raycast (Block.position, Block.right, out raycastHit, 1)) {
				BlockController.wantedX = BlockController.wantedX + 1;
			}
			break;
		case "West":
			if (!Physics.Raycast (Block.position, -Block.right, out raycastHit, 1)) {
				BlockController.wantedX = BlockController.wantedX - 1;
			}
			break;
		}
	}
}
