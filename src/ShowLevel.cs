/*
 * Animates a level title card. On enable it writes "Level N" when the loaded scene is "Game", or
 * else the selected slot name, then waits two seconds and eases its local x to 1. Reaching 1
 * starts SlideOutLater, which waits two more seconds and sets slidingOut, and Update then eases x
 * toward 2 and deactivates the whole object. The two flags are the only state linking the phases,
 * and OnEnable does not reset the position, so a reused card starts sliding from wherever it last
 * stopped.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ShowLevel : MonoBehaviour
{
       float speed;

       private bool slidingIn;

       private bool slidingOut;

       public GUIText one;

       public ShowLevel()
       {
              speed = 7;
       }

       public virtual void OnEnable()
       {
              if (Application.loadedLevelName == "Game")
                     one.text = "Level " + LevelControl.CurLevel;
              else
                     one.text = Slots.selectedSlot;
              // Clearing both flags makes a re-enabled card wait out the delay again instead of
              // resuming an old slide.
              slidingIn = false;
              slidingOut = false;
              StartCoroutine(SlideInLater());
       }

       public virtual IEnumerator SlideInLater()
       {
              yield return new WaitForSeconds(2);
              slidingIn = true;
       }

       public virtual IEnumerator SlideOutLater()
       {
              yield return new WaitForSeconds(2);
              slidingOut = true;
       }

       public virtual void Update()
       {
              if (slidingIn)
                     if (Mathf.Abs(transform.localPosition.x - 1) < 0.01f)
                     {
                            transform.localPosition = (new Vector3
                                                              (1, transform.localPosition.y, transform.localPosition.z));
                            slidingIn = false;
                            StartCoroutine(SlideOutLater());
                     }
                     else
                     {
                            // The slide in uses speed + 1, or 8, against 7 for the slide out, so
                            // at 60 frames per second it covers about 13 percent of the gap per
                            // frame.
                            var x = Mathf.Lerp(transform.localPosition.x, 1, (speed + 1)*Time.deltaTime);
                            transform.localPosition = (new Vector3
                                                                                        (x, 
                                                                                        transform.localPosition.y,
                                                                                        transform.localPosition.z
                                                                                        ));
                     }
              if (slidingOut)
                     if (Mathf.Abs(transform.localPosition.x - 2) < 0.01f)
                     {
                            // The card is not snapped to 2; it is deactivated with its children
                            // once within 0.01, and slidingOut stays set.
                            gameObject.SetActiveRecursively(false);
                     }
                     else
                     {
                            var x = Mathf.Lerp(transform.localPosition.x, 2, speed*Time.deltaTime);
                            transform.localPosition = (new Vector3
                                                                                        (x, 
                                                                                        transform.localPosition.y,
                                                                                        transform.localPosition.z
                                                                                        ));
                     }
       }
}
