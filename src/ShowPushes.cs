/*
 * Every frame it fetches its TextMesh and writes "Pushes: " followed by Game.PushesMade.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowPushes : MonoBehaviour
{
       public virtual void Update()
       {
              var tm = (TextMesh) gameObject.GetComponent(typeof (TextMesh));
              tm.text = "Pushes: " + Game.PushesMade;
       }
}
