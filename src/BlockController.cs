using System;
using UnityEngine;

/// <summary>
/// Turns single-finger swipes into one-unit steps of the static Block, which eases toward wantedX
/// and wantedY.
/// </summary>
[Serializable]
public class BlockController : MonoBehaviour
{
	public static Transform Block;
	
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
		// These are static, so each load clears what a previous scene left behind.
		Moving = false;
		Block = null;
	}

	public virtual void Update ()
	{
		if (iPhoneInput.touchCount > 0) {
			iPhoneTouch iPhoneTouch1 = iPhoneInput.touches [0];
			switch ((iPhoneTouchPhase)iPhoneTouch1.phase) {
			case iPhoneTouchPhase.Began:
				this.couldBeSwipeY = true;
				this.couldBeSwipeX = true;
                this.startPos = iPhoneTouch1.position;
				break;
			case iPhoneTouchPhase.Moved:
				float num = Mathf.Abs ((float)iPhoneTouch1.position.y - (float)this.startPos.y);
				float num2 = Mathf.Abs ((float)iPhoneTouch1.position.x - (float)this.startPos.x);
				// The dominant axis so far rules out the other, so a diagonal drag moves along at
				// most one axis.
				if (num > num2) {
					this.couldBeSwipeX = false;
				} else {
					this.couldBeSwipeY = false;
				}
				if (this.couldBeSwipeY && (Mathf.Abs ((float)iPhoneTouch1.position.y - (float)this.startPos.y) >= this.minSwipeDist)) {
					float num3 = Mathf.Sign ((float)iPhoneTouch1.position.y - (float)this.startPos.y);
					if (num3 == 1) {
						this.Move ("North");
					} else {
						this.Move ("South");
					}
					// Clearing the flag limits each touch to one step per axis until the next
					// Began.
					this.couldBeSwipeY = false;
				}
				if (this.couldBeSwipeX && (Mathf.Abs ((float)iPhoneTouch1.position.x - (float)this.startPos.x) >= this.minSwipeDist)) {
					float num4 = Mathf.Sign ((float)iPhoneTouch1.position.x - (float)this.startPos.x);
					if (num4 == 1) {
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
			// Lerp by speed times deltaTime closes a fixed fraction of the gap each frame; with
			// speed 10 at 60 fps about a sixth per frame.
			float num5 = Mathf.Lerp ((float)Block.position.x, (float)BlockController.wantedX, this.speed * Time.deltaTime);
			Vector3 position0 = Block.position;
			float _Block_position_x = position0.x = num5;
			Block.position = position0;
			float num6 = Mathf.Lerp ((float)Block.position.z, (float)BlockController.wantedY, this.speed * Time.deltaTime);
			Vector3 position1 = Block.position;
			float _Block_position_z = position1.z = num6;
			Block.position = position1;
			// Snaps within 0.01 so the exact equality check below can succeed and clear Moving.
			if (Mathf.Abs ((float)Block.position.x - (float)BlockController.wantedX) < (float)0.01) {
				float num7 = BlockController.wantedX;
				Vector3 position = Block.position;
				float _position_x = position.x = num7;
				Block.position = position;
			}
			if (Mathf.Abs ((float)Block.position.z - (float)BlockController.wantedY) < (float)0.01) {
				float num8 = BlockController.wantedY;
				Vector3 position2 = Block.position;
				float _position_z = position2.z = num8;
				Block.position = position2;
			}
			if (((float)Block.position.x == BlockController.wantedX) && ((float)Block.position.z == BlockController.wantedY)) {
				BlockController.Moving = false;
			} else {
				BlockController.Moving = true;
				return;
			}
		}
	}

	/// <summary>
	/// Block must be set before a swipe arrives, or reading its position throws.
	/// </summary>
	public virtual void Move (string direction)
	{
		RaycastHit raycastHit = default(RaycastHit);
		switch (direction) {
		case "North":
			// A collider within one unit in that direction blocks the step and leaves the target
			// unchanged.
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
