using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Shows the dialog's rating as a percentage, read once each time the object is enabled.
/// </summary>
[Serializable]
public class ShowRating : MonoBehaviour
{
       public virtual void OnEnable()
       {
              var tm = (TextMesh) gameObject.GetComponent(typeof (TextMesh));
              tm.text = RuntimeServices.op_Addition(Dialog.Rating, "%");
       }
}
