/*
 * Palette button that picks the Transform that Builder places. Pressing works as in the delete
 * toggle: the first touch must begin and end on the texture without leaving it, and the click
 * sound plays at the start. Action leaves delete mode and sets Builder.Type to this button's Type,
 * and the button shows DownImage whenever Builder.Type is its Type, so the selected type's button
 * stays down and entering delete mode, which clears Type, raises all of them. A button marked
 * Default selects its type each time it is enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class TypeChanger : MonoBehaviour
{
       public Transform Type;

       public bool Default;

       public Texture UpImage;

       public Texture DownImage;

       private bool isClicked;

       public virtual void OnEnable()
       {
              if (Default)
                     Builder.Type = Type;
       }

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
              if (isClicked || Builder.Type == Type)
                     guiTexture.texture = DownImage;
              else
                     guiTexture.texture = UpImage;
       }

       public virtual void Action()
       {
              Builder.Delete = false;
              Builder.Type = Type;
       }
}
