/*
 * Flips the static LevelTimer.timerPause whenever a first touch begins on this object's GUI
 * texture, so one tap pauses and the next resumes; it acts at the start of the touch and does not
 * wait for release.
 */
using System;
using UnityEngine;

[Serializable]
public class pauseButton : MonoBehaviour
{
       public virtual void Update()
       {
              if (Input.touchCount > 0)
              {
                     var touch = Input.touches[0];
                     if (touch.phase == TouchPhase.Began)
                            if (guiTexture.HitTest(touch.position))
                                   if (LevelTimer.timerPause)
                                          LevelTimer.timerPause = false;
                                   else
                                          LevelTimer.timerPause = true;
              }
       }
}
