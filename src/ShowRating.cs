/*
 * Writes Dialog.Rating and a percent sign to its TextMesh once per enable, so later changes appear
 * only after the object is enabled again.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowRating : MonoBehaviour
{
       public virtual void OnEnable()
       {
              var tm = (TextMesh) gameObject.GetComponent(typeof (TextMesh));
              tm.text = Dialog.Rating + "%";
       }
}
