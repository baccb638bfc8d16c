/*
 * Lets the player edit a name held in the static newName. The name starts as Dialog.Level on each
 * enable, a tap whose ray hits this object opens the on-screen keyboard, and while the keyboard is
 * up its text is copied in. Every frame "*", "|" and tab are stripped and the result is shown on
 * lo.
 */
using System;
using UnityEngine;

[Serializable]
public class Rename : MonoBehaviour
{
       private iPhoneKeyboard keyboard;

       public static String newName;

       public TextMesh lo;

       public virtual void OnEnable()
       {
              newName = Dialog.Level;
       }

       public virtual void Update()
       {
              if (Input.touchCount > 0)
              {
                     var ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                     var hit = new RaycastHit();
                     if (Physics.Raycast(ray, out hit))
                            if (hit.collider.gameObject == gameObject)
                                   keyboard = iPhoneKeyboard.Open(newName);
              }
              if (keyboard != null && keyboard.active)
              {
                     // Trimming the keyboard's own text as well keeps typing from growing it past
                     // 16 characters.
                     if (keyboard.text.Length > 16)
                            keyboard.text = keyboard.text.Substring(0, 16);
                     newName = keyboard.text;
              }
              if (keyboard != null && keyboard.done)
                     keyboard = null;
              // The stripping runs even with no keyboard open, so a name taken from Dialog.Level
              // loses these characters too.
              newName = newName.Replace("*", String.Empty);
              newName = newName.Replace("|", String.Empty);
              newName = newName.Replace("\t", String.Empty);
              lo.text = newName;
       }
}
