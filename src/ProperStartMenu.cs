/*
 * Whenever enabled, it deactivates every object in menus together with its children, then
 * activates startMenu if one is set, so the start menu ends up showing even if it is also in the
 * list.
 */
using System;
using UnityEngine;

[Serializable]
public class ProperStartMenu : MonoBehaviour
{
       public GameObject[] menus;

       public GameObject startMenu;

       public virtual void OnEnable()
       {
              var i = 0;
              var count = menus.Length;
              for (; i < count; i++)
              {
                     var menu = menus[i];
                     menu.SetActiveRecursively(false);
              }
              if (startMenu != null)
                     startMenu.SetActiveRecursively(true);
       }
}
