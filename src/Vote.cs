/*
 * Sends a like or dislike for the level named in Dialog.Level to a web service. Other code sets
 * the static flag like or dislike, and Update clears it and starts vote once for each set. vote
 * sets Dialog.dialogId to 8 and Dialog.DoIt, shows "Loading...", hides the accept button and waits
 * 1.5 seconds. It then either reports an earlier vote, found under the level name plus "*voted" in
 * PreviewLabs.PlayerPrefs, or posts a form with the level name and opinion and shows the server's
 * reply or "Connection error!". Only a reply without error stores and flushes that key, so a
 * failed request can be sent again, and every path ends by emptying Dialog.Level and restoring the
 * button.
 */
using System;
using System.Collections;
using PreviewLabs;
using UnityEngine;

[Serializable]
public class Vote : MonoBehaviour
{
       public TextMesh dialogText;

       public GameObject acceptButton;

       public static bool like;

       public static bool dislike;

       public virtual void Update()
       {
              if (like)
              {
                     StartCoroutine(vote("like"));
                     like = false;
              }
              if (dislike)
              {
                     StartCoroutine(vote("dislike"));
                     dislike = false;
              }
       }

       public System.Collections.IEnumerator vote(String opinion)
       {
              Dialog.dialogId = 8;
              Dialog.DoIt = true;
              dialogText.text = "Loading...";
              acceptButton.SetActiveRecursively(false);
              yield return new WaitForSeconds(1.5f);
              if (PreviewLabs.PlayerPrefs.HasKey(Dialog.Level + "*voted"))
                     dialogText.text = "You have already\n voted this level.";
              else
              {
                     var form = new WWWForm();
                     form.AddField("myform_hash", "YOUR_FORM_HASH");
                     form.AddField("myform_name", Dialog.Level);
                     form.AddField("myform_opinion", opinion);
                     var w = new WWW("http://www.puzzle-votes.example/sokoban/vote.php", form);
                     yield return w;
                     if (w.error != null)
                     {
                            print(w.error);
                            dialogText.text = "Connection error!";
                     }
                     else
                     {
                            print(w.text);
                            dialogText.text = w.text;
                            PreviewLabs.PlayerPrefs.SetString(Dialog.Level + "*voted", "true");
                            PreviewLabs.PlayerPrefs.Flush();
                     }
                     w.Dispose();
              }
              Dialog.Level = String.Empty;
              acceptButton.SetActiveRecursively(true);
              yield break;
       }
}
