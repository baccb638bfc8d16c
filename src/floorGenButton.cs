/*
 * Only touches[0] is read: a press arms the button on Began over this GUI texture, shows DownImage
 * while armed, and a release over it calls GenerateFloor once on the assigned Builder.
 */
using System;
using UnityEngine;

/// <summary>
/// Builder button that generates the floor when a press both begins and ends on it.
/// </summary>
[Serializable]
public class floorGenButton : MonoBehaviour
{
       public Texture UpImage;

       public Texture DownImage;

       public Builder BuilderScript;

       /// <summary>
       /// Set only by a Began touch over the texture; cleared when the touch leaves it or no touch
       /// remains.
       /// </summary>
       private bool isClicked;

       public virtual void Update()
       {
              if (Input.touchCount > 0)
              {
                     var touch = Input.touches[0];
                     if (touch.phase == TouchPhase.Began)
                            if (guiTexture.HitTest(touch.position))
                            {
                                   Sounds.PlaySound("button");
                                   isClicked = true;
                            }
                     if (touch.phase == TouchPhase.Ended)
                            if (guiTexture.HitTest(touch.position))
                                   if (isClicked)
                                          Action();
                     // Sliding off cancels the press for good, because returning and releasing
                     // over the button cannot re-arm it without a new Began.
                     if (!guiTexture.HitTest(touch.position))
                            isClicked = false;
              }
              else
                     isClicked = false;
              // Unlike the toggle buttons, this stays pressed only while held.
              if (isClicked)
                     guiTexture.texture = DownImage;
              else
                     guiTexture.texture = UpImage;
       }

       public virtual void Action()
       {
              BuilderScript.GenerateFloor();
       }
}
