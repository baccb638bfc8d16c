/*
 * Each frame it swings the object around its parent's position about the world z axis by -speed
 * degrees per second. RotateAround turns its orientation as well as its position, and it needs a
 * parent.
 */
using System;
using UnityEngine;

[Serializable]
public class lightRotater : MonoBehaviour
{
       public float speed;

       public bool started;

       public virtual void Update()
       {
              transform.RotateAround(new Vector3
                                            (transform.parent.position.x, transform.parent.position.y, transform.parent.position.z), 
                                            Vector3.forward, - speed*Time.deltaTime);
       }
}
