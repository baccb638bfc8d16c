/*
 * GUI texture button that switches the shared Builder between delete mode and placing mode. A
 * press counts only if the first touch begins on the texture and ends on it without sliding off,
 * and sliding off cancels it. With delete set, Action clears Builder.Type and turns Builder.Delete
 * on; otherwise it only turns Delete off. The button shows DownImage while pressed or while
 * Builder.Delete matches its own flag, so a pair with opposite flags acts as a two-way switch.
 */
using System;
using UnityEngine;

[Serializable]
public class ToggleDelete : MonoBehaviour
{
       public Texture UpImage;

       public Texture DownImage;

       public bool delete;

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
                     if (!guiTexture.HitTest(touch.position))
                            isClicked = false;
              }
              else
                     isClicked = false;
              if (isClicked || Builder.Delete == delete)
                     guiTexture.texture = DownImage;
              else
                     guiTexture.texture = UpImage;
       }

       public virtual void Action()
       {
              if (delete)
              {
                     Builder.Type = null;
                     Builder.Delete = true;
              }
              else
                     Builder.Delete = false;
       }
}
