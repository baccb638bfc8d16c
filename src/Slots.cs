/*
 * Holds the statically shared selected slot name and flushes PreviewLabs.PlayerPrefs to storage
 * when the application quits.
 */
using System;
using PreviewLabs;
using UnityEngine;

[Serializable]
public class Slots : MonoBehaviour
{
       public static String selectedSlot;

       public virtual void OnApplicationQuit()
       {
              PreviewLabs.PlayerPrefs.Flush();
       }
}
