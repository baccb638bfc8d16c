using System;
using UnityEngine;

/// <summary>
/// Resets the menu stack whenever enabled: every listed menu is hidden, then only the start menu is
/// shown. The order matters if the start menu is also in the list.
/// </summary>
[Serializable]
public class ProperStartMenu : MonoBehaviour
{
       public GameObject[] menus;

       public GameObject startMenu;

       public virtual void OnEnable()
       {
              var i = 0;
              var loopArrayLength = menus.Length;
              for (; i < loopArrayLength; i++)
              {
                     var obj = menus[i];
                     obj.SetActiveRecursively(false);
              }
              if (startMenu != null)
                     startMenu.SetActiveRecursively(true);
       }
}
