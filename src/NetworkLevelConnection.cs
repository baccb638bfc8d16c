/*
 * Runs level downloads and uploads as coroutines. Update starts one when the static DownloadNow or
 * UploadNow flag is set and clears the flag at once, so each request runs once. Both use
 * Dialog.Level as the level name, post a form to the server, report the outcome in popupText,
 * clear Dialog.Level and then activate acceptButton. A download is stored as three keys with the
 * "*Downloaded" suffix, plus an entry in the "|"-joined DownloadedLevels list.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NetworkLevelConnection : MonoBehaviour
{
    public static bool DownloadNow;
    public static bool UploadNow;
    public GameObject popup;
    public TextMesh popupText;
    public GameObject acceptButton;

    public virtual void Update()
    {
        if (DownloadNow)
        {
            StartCoroutine(Download());

            DownloadNow = false;
        }

        if (UploadNow)
        {
            StartCoroutine(Upload());
            UploadNow = false;
        }
    }

    public virtual IEnumerator Download()
    {
        popupText.text = "Downloading...";

        yield return new WaitForSeconds(1.5f);

        // A level whose flag key already exists is not fetched again.
        if (!PreviewLabs.PlayerPrefs.HasKey(Dialog.Level + "*Downloaded"))
        {
            var form = new WWWForm();
            form.AddField("myform_hash", "YOUR_FORM_HASH");
            form.AddField("myform_name", Dialog.Level);

            var w = new WWW("http://www.levels.example/sokoban/download.php", form);

            yield return w;

            if (w.error != null)
            {
                print(w.error);
                popupText.text = "Connection error!";
            }
            else
            {
                print(w.text);

                // The reply is split on "*". Example: "abc*def" stores abc under "\t*Downloaded"
                // and def under "|*Downloaded". Fewer than two parts is reported as a connection
                // error, and any parts after the second are ignored.
                var parts = w.text.Split("*"[0]);

                if (parts.Length < 2)
                {
                    popupText.text = "Connection error!";
                }
                else
                {
                    PreviewLabs.PlayerPrefs.SetString(Dialog.Level + "*Downloaded", "true");
                    PreviewLabs.PlayerPrefs.SetString(Dialog.Level + "\t*Downloaded", parts[0]);
                    PreviewLabs.PlayerPrefs.SetString(Dialog.Level + "|*Downloaded", parts[1]);

                    // The "|" is added only when the list already exists, so the first entry has
                    // no leading separator.
                    if (PreviewLabs.PlayerPrefs.HasKey("DownloadedLevels"))
                    {
                        var downloadedLevels = PreviewLabs.PlayerPrefs.GetString("DownloadedLevels");
                        PreviewLabs.PlayerPrefs.SetString("DownloadedLevels", downloadedLevels + "|" + Dialog.Level);
                    }
                    else
                        PreviewLabs.PlayerPrefs.SetString("DownloadedLevels", Dialog.Level);

                    popupText.text = "Download Completed.";
                }
            }

            w.Dispose();

            PreviewLabs.PlayerPrefs.Flush();
        }
        else
            popupText.text = "Level already on device!";

        // Dialog.Level is read after both yields, so it has to stay unchanged until this point.
        Dialog.Level = string.Empty;

        acceptButton.SetActiveRecursively(true);
    }

    public virtual IEnumerator Upload()
    {
        popupText.text = "Uploading...";

        yield return new WaitForSeconds(1.5f);

        var form = new WWWForm();
        form.AddField("myform_hash", "YOUR_FORM_HASH");
        form.AddField("myform_name", Dialog.Level);
        // Sends the built level's data and player-position keys.
        form.AddField("myform_level", PreviewLabs.PlayerPrefs.GetString(Dialog.Level + "\t*Builded"));
        form.AddField("myform_playerpos", PreviewLabs.PlayerPrefs.GetString(Dialog.Level + "|*Builded"));

        var w = new WWW("http://www.levels.example/sokoban/upload.php", form);

        yield return w;

        if (w.error != null)
        {
            print(w.error);
            popupText.text = "Connection error!";
        }
        else
        {
            print(w.text);

            // Only the exact reply "success" counts as completed, and any other reply is shown as
            // a name clash.
            if (w.text == "success")
                popupText.text = "Upload Completed.";
            else
                popupText.text = "Name already in use.";
        }

        w.Dispose();

        Dialog.Level = string.Empty;

        acceptButton.SetActiveRecursively(true);
    }
}
