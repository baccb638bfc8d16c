/*
 * Caches its GUIText in Awake and writes "Moves - " plus Game.StepsTaken every frame, so undo
 * decrements show at once.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowSteps : MonoBehaviour
{
       private GUIText text;

       public virtual void Awake()
       {
              text = (GUIText) gameObject.GetComponent(typeof (GUIText));
       }

       public virtual void Update()
       {
              text.text = "Moves - " + Game.StepsTaken;
       }
}
