using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Level title banner. Two seconds after being enabled it slides to local X = 1, waits two more
/// seconds, slides to X = 2, then disables itself.
/// </summary>
[Serializable]
public class ShowLevel : MonoBehaviour
{
       float speed;

       private bool godo;

       private bool gogodo;

       public GUIText one;

       public ShowLevel()
       {
              speed = 7;
       }

       public virtual void OnEnable()
       {
              // The "Game" scene shows the level number. Other scenes show the selected custom
              // slot name.
              if (Application.loadedLevelName == "Game")
                     one.text = "Level " + LevelControl.CurLevel;
              else
                     one.text = Slots.selectedSlot;
              godo = false;
              gogodo = false;
              StartCoroutine(go());
       }

       public virtual IEnumerator go()
       {
              yield return new WaitForSeconds(2);
              godo = true;
       }

       public virtual IEnumerator gogo()
       {
              yield return new WaitForSeconds(2);
              gogodo = true;
       }

       public virtual void Update()
       {
              if (godo)
                     if (Mathf.Abs(transform.localPosition.x - 1) < 0.01f)
                     {
                            transform.localPosition = (new Vector3
                                                              (1, transform.localPosition.y, transform.localPosition.z));
                            godo = false;
                            StartCoroutine(gogo());
                     }
                     else
                     {
                            // Slides in a little faster than it slides out (speed + 1 versus
                            // speed).
                            var x = Mathf.Lerp(transform.localPosition.x, 1, (speed + 1)*Time.deltaTime);
                            transform.localPosition = (new Vector3
                                                                                        (x, 
                                                                                        transform.localPosition.y,
                                                                                        transform.localPosition.z
                                                                                        ));
                     }
              if (gogodo)
                     if (Mathf.Abs(transform.localPosition.x - 2) < 0.01f)
                     {
                            // Deactivating stops Update, which ends the animation. The object
                            // stays at X = 2 until something moves it.
                            gameObject.SetActiveRecursively(false);
                     }
                     else
                     {
                            var x = Mathf.Lerp(transform.localPosition.x, 2, speed*Time.deltaTime);
                            transform.localPosition = (new Vector3
                                                                                        (x, 
                                                                                        transform.localPosition.y,
                                                                                        transform.localPosition.z
                                                                                        ));
                     }
       }
}
