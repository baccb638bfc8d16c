using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Rewrites the push counter every frame from the global count.
/// </summary>
[Serializable]
public class ShowPushes : MonoBehaviour
{
       public virtual void Update()
       {
              var tm = (TextMesh) gameObject.GetComponent(typeof (TextMesh));
              tm.text = RuntimeServices.op_Addition("Pushes: ", Game.PushesMade);
       }
}
