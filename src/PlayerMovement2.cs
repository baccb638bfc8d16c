/*
 * Steps a player one grid unit at a time on touch devices. Each frame Update casts four rays to
 * find what lies beyond the target cell, turns a swipe on the first touch into a call to Move, and
 * eases the transform toward the target coordinates wantedX and wantedY (the latter on the world z
 * axis). Move only changes the target, the facing and the shared step counter, pushing an object
 * named "Box" ahead when its MovableBox allows it, while Update does all visible motion. Each
 * accepted step first saves the old target, facing and pushed box so StepBack can undo it. LockPos
 * must run once the player is placed, or the zero-valued targets pull it toward the origin.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerMovement2 : MonoBehaviour
{
       /// <summary>
       /// Facing name; Update maps "up", "down", "right" and "left" to model yaw 0, 180, 90 and
       /// -90, and any other value leaves the model's rotation as it is.
       /// </summary>
       private String side = "up";

       /// <summary>
       /// Set every frame from the north ray, or null when it hit nothing; Move treats null as a
       /// free cell and a hit named "Box" as pushable, so any other hit blocks that direction. The
       /// other three direction fields work the same way.
       /// </summary>
       public GameObject NorthObject;

       public GameObject SouthObject;

       public GameObject EastObject;

       public GameObject WestObject;

       /// <summary>
       /// Model that Update turns to show the facing; it must be assigned because its euler angles
       /// are written every frame.
       /// </summary>
       public Transform character;

       /// <summary>
       /// Lerp factor per second; at 60 frames per second a speed of 10 closes about a sixth of the
       /// remaining gap each frame, and Mathf.Lerp clamps the factor at 1, so a value at or above
       /// the frame rate jumps straight to the target.
       /// </summary>
       public float speed;

       /// <summary>
       /// Target on the world z axis, not y; Move changes it and wantedX only by whole units.
       /// </summary>
       public float wantedY;

       public float wantedX;

       public Vector2 startPos;

       /// <summary>
       /// Screen pixels the touch must travel along its dominant axis from startPos before a step
       /// fires.
       /// </summary>
       public float minSwipeDist;

       /// <summary>
       /// Both flags are set on touch start; each Moved frame clears at least one, and a flag is
       /// never set again until the next touch begins, so one touch gives at most one step.
       /// </summary>
       public bool couldBeSwipeY;

       public bool couldBeSwipeX;

       /// <summary>
       /// Target before the last accepted step; when it equals the current target there is nothing
       /// to undo, which both StepBack and the undo button check.
       /// </summary>
       private float lastXpos;

       private float lastYpos;

       private String lastSide;

       /// <summary>
       /// Box pushed by the last step, or null after a plain step, so StepBack knows whether to
       /// move a box back as well.
       /// </summary>
       private GameObject lastMovedBox;

       public GameObject UndoButton;

       public virtual void Awake()
       {
              // Registers this object as the active player on LevelDialog as soon as it loads.
              LevelDialog.activePlayer = gameObject;
       }

       /// <summary>
       /// Snaps the target and the undo coordinates to the current position, so the player stays
       /// put and the undo button hides until a step is taken.
       /// </summary>
       public virtual void LockPos()
       {
              wantedX = transform.position.x;
              wantedY = transform.position.z;
              lastXpos = wantedX;
              lastYpos = wantedY;
       }

       public virtual void Update()
       {
              // Each probe runs along the target's row or column from the player to the middle of the
              // cell next to the target, so it sees that cell even while the player still glides.
              // Directions follow the player's own transform, so they assume it is never rotated;
              // only the child model is turned.
              var northHit = new RaycastHit();
              var southHit = new RaycastHit();
              var eastHit = new RaycastHit();
              var westHit = new RaycastHit();
              // With the player at rest at z 4 the ray is 4 + 1 - 4 = 1 unit long and ends at z 5;
              // while gliding from z 3 to a target of 4 it is 2 units long and still ends at z 5,
              // because the origin uses the current z.
              if (Physics.Raycast(new Vector3(wantedX, transform.position.y, transform.position.z), transform.forward, out northHit, wantedY + 1 - transform.position.z))
                     NorthObject = northHit.transform.gameObject;
              else
                     NorthObject = null;
              // Mirror of the north probe: at z 4.5 heading for 4 the length is 4.5 - 4 + 1 = 1.5,
              // ending at z 3.
              if (Physics.Raycast(new Vector3(wantedX, transform.position.y, transform.position.z), -transform.forward, out southHit, transform.position.z - wantedY + 1))
                     SouthObject = southHit.transform.gameObject;
              else
                     SouthObject = null;
              if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, wantedY), transform.right, out eastHit, wantedX + 1 - transform.position.x))
                     EastObject = eastHit.transform.gameObject;
              else
                     EastObject = null;
              if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, wantedY), -transform.right, out westHit, transform.position.x - wantedX + 1))
                     WestObject = westHit.transform.gameObject;
              else
                     WestObject = null;
              // Only the first touch is read, through the legacy iPhoneInput API.
              if (iPhoneInput.touchCount > 0)
              {
                     var touch = iPhoneInput.touches[0];
                     switch (touch.phase)
                     {
                            case iPhoneTouchPhase.Began:
                                   couldBeSwipeY = true;
                                   couldBeSwipeX = true;
                                   startPos = touch.position;
                                   break;
                            case iPhoneTouchPhase.Moved:
                                   var swipeDistVertical = Mathf.Abs(touch.position.y - startPos.y);
                                   var swipeDistHorizontal = Mathf.Abs(touch.position.x - startPos.x);
                                   // The axis that has moved less loses its flag for the rest of
                                   // the touch; a tie clears the vertical flag, so an exactly
                                   // diagonal drag can only become a horizontal step.
                                   if (swipeDistVertical <= swipeDistHorizontal)
                                          couldBeSwipeY = false;
                                   else
                                          couldBeSwipeX = false;
                                   if (couldBeSwipeY)
                                          if (Mathf.Abs(touch.position.y - startPos.y) >= minSwipeDist)
                                          {
                                                 // Screen y grows upward, so a sign of 1 means an
                                                 // upward drag and a step North.
                                                 var swipeValue = Mathf.Sign(touch.position.y - startPos.y);
                                                 if (swipeValue == 1)
                                                        Move("North");
                                                 else
                                                        Move("South");
                                                 couldBeSwipeY = false;
                                          }
                                   if (couldBeSwipeX)
                                          if (Mathf.Abs(touch.position.x - startPos.x) >= minSwipeDist)
                                          {
                                                 var swipeVal = Mathf.Sign(touch.position.x - startPos.x);
                                                 if (swipeVal == 1)
                                                        Move("East");
                                                 else
                                                        Move("West");
                                                 couldBeSwipeX = false;
                                          }
                                   break;
                            case iPhoneTouchPhase.Ended:
                                   couldBeSwipeY = false;
                                   couldBeSwipeX = false;
                                   break;
                     }
              }
              // Each axis is eased separately, and the position is read again between them, so a
              // diagonal drift can settle on both axes in the same frame.
              var x = Mathf.Lerp(transform.position.x, wantedX, speed*Time.deltaTime);            
              transform.position = (new Vector3
                                                                (x,transform.position.y,transform.position.z));                                
              var z = Mathf.Lerp(transform.position.z, wantedY, speed*Time.deltaTime);
              transform.position =
                     (new Vector3(transform.position.x, transform.position.y, z));

              // Lerp only approaches the target by fractions, so a gap under 0.01 units is closed
              // outright, leaving the player exactly on the grid for the ray lengths above.
              if (Mathf.Abs(transform.position.x - wantedX) < 0.01f)
                     transform.position = (new Vector3
                                                  (
                                                  wantedX, 
                                                  transform.position.y,
                                                  transform.position.z
                                                  ));
              if (Mathf.Abs(transform.position.z - wantedY) < 0.01f)
                     transform.position = (new Vector3
                                                  (
                                                  transform.position.x, 
                                                  transform.position.y,
                                                  wantedY
                                                  ));
              
              if (side == "up")
                     character.eulerAngles = (new Vector3(character.eulerAngles.x, 0,
                                                          character.eulerAngles.z));
              else if (side == "down")
                     character.eulerAngles = (new Vector3(
                                                 character.eulerAngles.x
                                                 , 180,
                                                 character.eulerAngles.z));
              else if (side == "right")
                     character.eulerAngles = (new Vector3(
                                                 character.eulerAngles.x, 
                                                 90,
                                                 character.eulerAngles.z));
              else if (side == "left")
                     character.eulerAngles = (new Vector3(
                                                 character.eulerAngles.x, 
                                                 -90,
                                                 character.eulerAngles.z));
              
              // The undo button stays visible for as long as a step can be undone and is hidden as
              // soon as the saved target matches the current one.
              if (lastXpos != wantedX || lastYpos != wantedY)
              {
                     if (!UndoButton.active)
                            UndoButton.active = true;
              }
              else if (UndoButton.active)
                     UndoButton.active = false;
       }

       /// <summary>
       /// Does nothing once Game.LevelCompleted is set or for any direction other than the four
       /// exact, case-sensitive names. A blocked step, whether by a non-box hit or a box that
       /// cannot move, changes nothing, not even the facing. The target is advanced from the
       /// previous target, not from the current position, so a swipe during a glide queues the next
       /// cell.
       /// </summary>
       public virtual void Move(String direction)
       {
              if (!Game.LevelCompleted)
              {
                     if (direction == "North")
                            if (NorthObject == null)
                            {
                                   lastSide = side;
                                   side = "up";
                                   lastXpos = wantedX;
                                   lastYpos = wantedY;
                                   wantedY++;
                                   Game.StepsTaken++;
                                   lastMovedBox = null;
                            }
                            else if (NorthObject.name == "Box")
                            {
                                   // The box is told to move before the player's target advances,
                                   // so the player steps into the cell the box is leaving.
                                   var box = (MovableBox) NorthObject.GetComponent("MovableBox");
                                   if (box.canNorth)
                                   {
                                          lastMovedBox = NorthObject;
                                          box.Move("North");
                                          lastSide = side;
                                          side = "up";
                                          lastXpos = wantedX;
                                          lastYpos = wantedY;
                                          wantedY++;
                                          Game.StepsTaken++;
                                   }

                            }
                     if (direction == "South")
                            if (SouthObject == null)
                            {
                                   lastSide = side;
                                   side = "down";
                                   lastXpos = wantedX;
                                   lastYpos = wantedY;
                                   wantedY--;
                                   Game.StepsTaken++;
                                   lastMovedBox = null;
                            }
                            else if (SouthObject.name == "Box")
                            {
                                   var box = (MovableBox) SouthObject.GetComponent("MovableBox");
                                   if (box.canSouth)
                                   {
                                          lastMovedBox = SouthObject;
                                          box.Move("South");
                                          lastSide = side;
                                          side = "down";
                                          lastXpos = wantedX;
                                          lastYpos = wantedY;
                                          wantedY--;
                                          Game.StepsTaken++;
                                   }
                            }
                     if (direction == "East")
                            if (EastObject == null)
                            {
                                   lastSide = side;
                                   side = "right";
                                   lastXpos = wantedX;
                                   lastYpos = wantedY;
                                   wantedX++;
                                   Game.StepsTaken++;
                                   lastMovedBox = null;
                            }
                            else if (EastObject.name == "Box")
                            {
                                   var box = (MovableBox) EastObject.GetComponent("MovableBox");
                                   if (box.canEast)
                                   {
                                          lastMovedBox = EastObject;
                                          box.Move("East");
                                          lastSide = side;
                                          side = "right";
                                          lastXpos = wantedX;
                                          lastYpos = wantedY;
                                          wantedX++;
                                          Game.StepsTaken++;
                                   }

                            }
                     if (direction == "West")
                            if (WestObject == null)
                            {
                                   lastSide = side;
                                   side = "left";
                                   lastXpos = wantedX;
                                   lastYpos = wantedY;
                                   wantedX--;
                                   Game.StepsTaken++;
                                   lastMovedBox = null;
                            }
                            else if (WestObject.name == "Box")
                            {
                                   var box = (MovableBox) WestObject.GetComponent("MovableBox");
                                   if (box.canWest)
                                   {
                                          lastMovedBox = WestObject;
                                          box.Move("West");
                                          lastSide = side;
                                          side = "left";
                                          lastXpos = wantedX;
                                          lastYpos = wantedY;
                                          wantedX--;
                                          Game.StepsTaken++;
                                   }
                            }
              }
       }

       /// <summary>
       /// Only one step can be undone: afterwards the saved target equals the current one, so
       /// further calls do nothing until a new step. For example, a North step from (2,3) sets the
       /// target to (2,4), and StepBack returns it to (2,3), takes one off Game.StepsTaken,
       /// restores the facing and lets Update hide the undo button. The pushed box is reached
       /// through SendMessage, which calls StepBack on its components.
       /// </summary>
       public virtual void StepBack()
       {             
              if (lastXpos != wantedX || lastYpos != wantedY)
              {
                     if (lastMovedBox != null)
                            lastMovedBox.SendMessage("StepBack");
                     Game.StepsTaken--;
                     wantedX = lastXpos;
                     wantedY = lastYpos;
                     side = lastSide;
              }
       }
}
