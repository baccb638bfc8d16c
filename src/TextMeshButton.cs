/*
 * Turns a 3D text object into a touch button whose behaviour is chosen by boolean flags. A touch
 * that begins with its ray on this collider pops the scale to 1.2 times the size read in Awake and
 * starts Action, and every frame the x and y scale ease back toward that size. Action plays the
 * button sound, waits 0.2 seconds, then runs only the first matching branch in the order
 * ChangeLevel, Restart, EnableGameObject, IsLink, Quit, NextLevel, deletePlayerPrefs, playCustom,
 * so when several flags are set the earliest wins.
 */
using System;
using UnityEngine;

[Serializable]
public class TextMeshButton : MonoBehaviour
{
       public bool Restart;

       public bool NextLevel;

       public bool ChangeLevel;

       public bool EnableGameObject;

       public bool IsLink;

       public bool Resume;

       public bool Quit;

       public bool Slot;

       public bool deletePlayerPrefs;

       public bool playCustom;

       public int slotInt;

       public GameObject PauseObject;

       public String LinkDestination;

       public String LoadLevel;

       public GameObject EnableObject;

       public GameObject DisableObject;

       public GameObject loading;

       /// <summary>
       /// Taken from the x scale only; y eases toward the same value, so a button whose y scale
       /// differs from its x scale is pulled to the x value.
       /// </summary>
       private float wantedSize;

       public virtual void Awake()
       {
              wantedSize = transform.localScale.x;
       }

       public virtual void Update()
       {
              if (Input.touchCount > 0)
              {
                     var touch = Input.touches[0];
                     var ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                     var hit = new RaycastHit();
                     if (Physics.Raycast(ray, out hit))
                            if (hit.collider.gameObject == gameObject)
                                   switch (touch.phase)
                                   {
                                          // Only a touch start triggers; each new touch on the
                                          // button starts another Action coroutine.
                                          case TouchPhase.Began:
                                                 transform.localScale = (new Vector3
                                                                                (wantedSize*1.2f, wantedSize*1.2f, transform.localScale.z));
                                                 StartCoroutine(Action());
                                                 break;
                                   }
              }
              // At 60 frames per second the factor 10 closes about a sixth of the gap per frame,
              // so the 0.2 pop shrinks below 0.01 in about 17 frames; no snap follows, so the
              // scale only approaches its size.
              var x = Mathf.Lerp(transform.localScale.x, wantedSize, 10*Time.deltaTime);
              transform.localScale = (new Vector3(x, transform.localScale.y, transform.localScale.z));
              var y = Mathf.Lerp(transform.localScale.y, wantedSize, 10*Time.deltaTime);
              transform.localScale = (new Vector3
                                                                    (transform.localScale.x, y, transform.localScale.z));
       }

       public virtual System.Collections.IEnumerator Action()
       {
              AudioSource.PlayClipAtPoint(soundsHolder.Button, Camera.main.transform.position);
              yield return new WaitForSeconds(0.2f);
              // In the "Game" scene it hides YouWin if the level is completed and HUD otherwise;
              // in the "Menu" scene it hides Menu. Then the loading object appears and the scene
              // named by LoadLevel loads.
              if (ChangeLevel)
              {
                     if (Application.loadedLevelName == "Game")
                            if (Game.LevelCompleted)
                                   GameObject.Find("YouWin").SetActiveRecursively(false);
                            else
                                   GameObject.Find("HUD").SetActiveRecursively(false);
                     if (Application.loadedLevelName == "Menu")
                            GameObject.Find("Menu").SetActiveRecursively(false);
                     loading.SetActiveRecursively(true);
                     Application.LoadLevel(LoadLevel);
              }
              else if (Restart)
              {
                     // Game.Destinations is static and survives a scene load, so it is emptied
                     // before the current scene reloads.
                     Game.Destinations.Clear();
                     if (Game.LevelCompleted)
                            GameObject.Find("YouWin").SetActiveRecursively(false);
                     else
                            GameObject.Find("HUD").SetActiveRecursively(false);
                     loading.SetActiveRecursively(true);
                     Application.LoadLevel(Application.loadedLevel);
              }
              else if (EnableGameObject)
              {
                     // Swaps one object for another; both EnableObject and DisableObject must be
                     // assigned.
                     EnableObject.SetActiveRecursively(true);
                     DisableObject.SetActiveRecursively(false);
              }
              else
              {
                     if (IsLink)
                            Application.OpenURL(LinkDestination);
                     else
                     {
                            if (Quit)
                                   Application.Quit();
                            else
                            {
                                   if (NextLevel)
                                   {
                                          GameObject.Find("YouWin").SetActiveRecursively(false);
                                          loading.SetActiveRecursively(true);
                                          // For example, with CurLevel 4 and lastLevel 5 the
                                          // counter becomes 5 and the scene reloads; with CurLevel
                                          // already 5 the Menu scene loads.
                                          if (LevelControl.lastLevel > LevelControl.CurLevel)
                                          {
                                                 LevelControl.CurLevel = LevelControl.CurLevel + 1;
                                                 Application.LoadLevel(Application.loadedLevel);
                                          }
                                          else
                                          {
                                                 if (Application.loadedLevelName == "Menu")
                                                        GameObject.Find("Menu").SetActiveRecursively(false);
                                                 Application.LoadLevel("Menu");
                                          }
                                   }
                                   else
                                   {
                                          if (deletePlayerPrefs)
                                          {
                                                 // Clears UnityEngine.PlayerPrefs; the PreviewLabs
                                                 // store that Slots and Vote use is a separate class.
                                                 PlayerPrefs.DeleteAll();
                                          }
                                          else
                                          {
                                                 if (playCustom)
                                                        if (PlayerPrefs.HasKey(Slots.selectedSlot + "Created"))
                                                        {
                                                               GameObject.Find("Menu").SetActiveRecursively(false);
                                                               loading.SetActiveRecursively(true);
                                                               Application.LoadLevel(LoadLevel);
                                                        }
                                                        else
                                                        {
                                                               EnableObject.active = false;
                                                               EnableObject.active = true;
                                                        }
                                          }
                                   }
                            }
                     }
              }
       }
}
