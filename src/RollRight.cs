/*
 * Slides the object along x toward zero. Each enable places it at startPos, and Update then eases
 * x toward 0, snapping to exactly 0 once within 0.01.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RollRight : MonoBehaviour
{
       public float speed;

       public float startPos;

       public RollRight()
       {
              // Starting rate; at 60 frames per second it covers about 8 percent of the remaining
              // distance each frame.
              speed = 5;
       }

       public virtual void OnEnable()
       {
              StartCoroutine(Go());
       }

       public virtual IEnumerator Go()
       {
              transform.position = (new Vector3(startPos, transform.position.y, transform.position.z));
              yield return new WaitForSeconds(3);
       }

       public virtual void Update()
       {
              if (Mathf.Abs(transform.position.x - 0) < 0.01f)
              {
                     transform.position = (new Vector3(0, transform.position.y, transform.position.z));
              }
              else
              {
                     var x = Mathf.Lerp(transform.position.x, 0, Time.deltaTime*speed);
                     transform.position = (new Vector3(x, transform.position.y, transform.position.z));
              }   
       }
}
