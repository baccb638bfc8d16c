/*
 * Turns a textured object into a touch button whose behaviour is chosen by the Task string, and
 * runs that behaviour as a coroutine when the press is released. Update follows the first touch by
 * raycasting from the main camera. A touch that begins on the object arms the press, and that
 * touch ending on it starts Action. Touching elsewhere or lifting every finger disarms it. Action
 * mostly writes static fields of other classes, such as Dialog, LevelList, GetLevels, LevelDialog,
 * Slots and Vote, and raises flags such as DoIt or GoGenerate for them to act on. Some branches
 * activate objectOne or objectTwo, wait two seconds, then load a scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuButton : MonoBehaviour
{
    public Texture UpImage;
    public Texture DownImage;
    public string Task;
    public GameObject objectOne;
    public GameObject objectTwo;
    public string Text;
    public bool isTab;
    public string newTab;
    /// <summary>
    /// Set only when a touch begins on this object, and only then does an ending touch fire Action.
    /// A finger that starts elsewhere and slides onto the button therefore does nothing.
    /// </summary>
    private bool isClicked;
    /// <summary>
    /// Gates the pressed texture. With doDelay it turns on 0.05 s after the press through Delay,
    /// otherwise at once.
    /// </summary>
    private bool showDown;
    public bool doDelay;

    public virtual void Update()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch is considered, and any other fingers are ignored.
            var touch = Input.touches[0];

            var ray = Camera.main.ScreenPointToRay(Input.touches[0].position);

            var hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject == gameObject)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        isClicked = true;
                        if (doDelay)
                            StartCoroutine(Delay());
                        else
                            showDown = true;
                    }

                    if (touch.phase == TouchPhase.Ended && isClicked)
                    {
                        // isClicked is left set here, so the block at the end of Update can still
                        // show DownImage for this frame. The next frame without a touch resets it.
                        renderer.material.mainTexture = UpImage;
                        StartCoroutine(Action());
                    }
                }
                else
                {
                    // Each path that loses the button (ray hits another collider, hits nothing, or
                    // no touch at all) resets the texture and both flags, so moving off the button
                    // cancels the press.
                    renderer.material.mainTexture = UpImage;
                    isClicked = false;
                    showDown = false;
                }
            }
            else
            {
                renderer.material.mainTexture = UpImage;
                isClicked = false;
                showDown = false;
            }
        }
        else
        {
            renderer.material.mainTexture = UpImage;
            isClicked = false;
            showDown = false;
        }

        // A tab button stays down whenever Dialog.activeTab equals this object's name, whatever
        // the touch state, so the current tab keeps its highlight. Otherwise the down image needs
        // both an armed press and showDown.
        if (isTab && Dialog.activeTab == name)
            renderer.material.mainTexture = DownImage;
        else if (isClicked && showDown)
            renderer.material.mainTexture = DownImage;
    }

    /// <summary>
    /// isClicked is checked only before the wait. Because the end of Update also requires
    /// isClicked, a press cancelled during the 0.05 s still shows no down texture.
    /// </summary>
    public virtual IEnumerator Delay()
    {
        if (isClicked)
        {
            yield return new WaitForSeconds(0.05f);
            showDown = true;
        }
    }

    /// <summary>
    /// Task is matched against exact strings in one if/else chain, and a Task that matches nothing
    /// does nothing. Branches that yield WaitForSeconds(2) keep the object they just activated
    /// visible for those two seconds before the scene loads.
    /// </summary>
    public virtual IEnumerator Action()
    {
        if (Task == "Change menu")
        {
            // Swaps which of the two objects is active and records newTab, so the tab highlight in
            // Update moves to that tab.
            objectOne.SetActiveRecursively(true);
            objectTwo.SetActiveRecursively(false);
            Dialog.activeTab = newTab;
        }
        else if (Task == "My levels category")
        {
            // Only these three Text values change the list category, but any value still marks
            // this button as the active tab.
            if (Text == "Predefined")
            {
                LevelList.category = "Predefined";
                LevelList.GoGenerate = true;
            }
            else if (Text == "Downloaded")
            {
                LevelList.category = "Downloaded";
                LevelList.GoGenerate = true;
            }
            else if (Text == "Builded")
            {
                LevelList.category = "Builded";
                LevelList.GoGenerate = true;
            }

            Dialog.activeTab = name;
        }
        else if (Task == "Get levels category")
        {
            GetLevels.category = Text;
            // Resetting the offset to 0 makes a newly chosen category list from its start.
            GetLevels.from = 0;
            GetLevels.GoGenerate = true;
            Dialog.activeTab = name;
        }
        else if (Task == "Play predefined")
        {
            // int.Parse throws if Dialog.Level is not a whole number. The coroutine then ends
            // before anything is activated or loaded.
            LevelControl.CurLevel = int.Parse(Dialog.Level);
            objectOne.SetActiveRecursively(true); yield return new WaitForSeconds(2);
            Application.LoadLevel("Game");
        }
        else if (Task == "Facebook")
        {
            Application.OpenURL("http://facebook.com/ExampleBoxPuzzle");
        }
        else if (Task == "LoadMoreLevels")
        {
            // Keeps the current category and starts the next request at GetLevels.curTabs instead
            // of 0.
            GetLevels.from = GetLevels.curTabs;
            GetLevels.GoGenerate = true;
        }
        else if (Task == "Next Level")
        {
            objectTwo.SetActiveRecursively(true);
            yield return new WaitForSeconds(2);

            // The static list is cleared before reloading so the new scene does not inherit
            // entries from the old one.
            Game.Destinations.Clear();

            // Example: with CurLevel 12 it becomes 13, Dialog.Level becomes "13" and the current
            // scene reloads. At 75 or above there is no increment and "Menu" loads instead.
            if (LevelControl.CurLevel < 75)
            {
                ++LevelControl.CurLevel;
                Dialog.Level = LevelControl.CurLevel.ToString();
                Application.LoadLevel(Application.loadedLevel);
            }
            else
                Application.LoadLevel("Menu");
        }
        else if (Task == "Play custom")
        {
            Slots.selectedSlot = Dialog.Level;

            objectOne.SetActiveRecursively(true); yield return new WaitForSeconds(2);

            Application.LoadLevel("CustomLevel");
        }
        else if (Task == "Play downloaded")
        {
            Slots.selectedSlot = Dialog.Level;

            objectOne.SetActiveRecursively(true); yield return new WaitForSeconds(2);

            Application.LoadLevel("DownloadedLevel");
        }
        else if (Task == "Restart")
        {
            objectTwo.SetActiveRecursively(true);
            yield return new WaitForSeconds(2);
            Game.Destinations.Clear();
            Application.LoadLevel(Application.loadedLevel);
        }
        else if (Task == "Undo")
        {
            // SendMessage calls a StepBack method on the components of the active player object.
            LevelDialog.activePlayer.SendMessage("StepBack");
        }
        else if (Task == "Menu")
        {
            // Text must hold an integer dialog id; int.Parse throws otherwise.
            LevelDialog.dialogId = int.Parse(Text);
            LevelDialog.DoIt = true;
        }
        else if (Task == "Like")
        {
            Vote.like = true;
        }
        else if (Task == "Dislike")
        {
            Vote.dislike = true;
        }
        else if (Task == "Quit Yes")
        {
            objectOne.SetActiveRecursively(true); yield return new WaitForSeconds(2);

            Application.LoadLevel("Menu");
        }
        else if (Task == "Quit No")
        {
            LevelDialog.dialogId = int.Parse(Text);
            LevelDialog.DoItBack = true;
        }
        else if (Task == "Edit custom")
        {
            Slots.selectedSlot = Dialog.Level;

            objectOne.SetActiveRecursively(true); yield return new WaitForSeconds(2);

            Application.LoadLevel("Builder");
        }
        else if (Task == "Quit")
        {
            // objectOne is activated, but Quit follows at once without a wait.
            objectOne.SetActiveRecursively(true);

            Application.Quit();
        }
        else if (Task == "Dialog On")
        {
            Dialog.dialogId = int.Parse(Text);
            Dialog.DoIt = true;
        }
        else if (Task == "LevelDialog")
        {
            Dialog.dialogId = int.Parse(Text);

            // Requires a LevelTab component on this same object. Its level fills both Dialog.Level
            // and Slots.selectedSlot.
            var levelTab = (LevelTab) GetComponent("LevelTab");
            Dialog.Level = levelTab.level;
            Slots.selectedSlot = levelTab.level;

            Dialog.DoIt = true;
        }
        else if (Task == "NetLevelDialog")
        {
            Dialog.dialogId = int.Parse(Text);

            var netLevelTab = (NetLevelTab) GetComponent("NetLevelTab");
            Dialog.Level = netLevelTab.level;
            Dialog.Rating = netLevelTab.rating;

            Dialog.DoIt = true;
        }
        else if (Task == "Dialog Back")
        {
            Dialog.Level = string.Empty;
            Dialog.DoItBack = true;
        }
        else if (Task == "Rename")
        {
            // Renaming goes ahead only when the new name has at least 3 characters and no
            // "CustomStats*" key exists for it.
            if (!PreviewLabs.PlayerPrefs.HasKey("CustomStats*" + Rename.newName) && Rename.newName.Length >= 3)
            {
                var newList = string.Empty;
                // Rebuilds the "|"-joined list in its original order, swapping the entry equal to
                // Dialog.Level for the new name. Example: "a|b|c" with b renamed to "bee" gives
                // "a|bee|c".
                var levels = PreviewLabs.PlayerPrefs.GetString("CustomLevels").Split("|"[0]);
                foreach (var level in levels)
                {
                    if (level != Dialog.Level)
                    {
                        if (newList == string.Empty)
                            newList = level;
                        else if (newList != string.Empty)
                            newList += "|" + level;
                    }
                    else
                    {
                        if (newList == string.Empty)
                            newList = Rename.newName;
                        else if (newList != string.Empty)
                            newList += "|" + Rename.newName;
                    }
                }

                // An empty result leaves the stored list as it was.
                if (newList != string.Empty)
                    PreviewLabs.PlayerPrefs.SetString("CustomLevels", newList);

                // Each built level has three keys: name+"*Builded" (set to "true"),
                // name+"\t*Builded" (level data) and name+"|*Builded" (player position). Data and
                // position are read here, before the old keys are deleted below.
                var levelData = PreviewLabs.PlayerPrefs.GetString(Dialog.Level + "\t*Builded");
                var playerPos = PreviewLabs.PlayerPrefs.GetString(Dialog.Level + "|*Builded");

                // Stats are moved to the new name only if the old name had any.
                if (PreviewLabs.PlayerPrefs.HasKey("CustomStats*" + Dialog.Level))
                {
                    var data = PreviewLabs.PlayerPrefs.GetString("CustomStats*" + Dialog.Level);

                    PreviewLabs.PlayerPrefs.DeleteKey("CustomStats*" + Dialog.Level);
                    PreviewLabs.PlayerPrefs.SetString("CustomStats*" + Rename.newName, data);
                }

                PreviewLabs.PlayerPrefs.DeleteKey(Dialog.Level + "*Builded");
                PreviewLabs.PlayerPrefs.DeleteKey(Dialog.Level + "\t*Builded");
                PreviewLabs.PlayerPrefs.DeleteKey(Dialog.Level + "|*Builded");

                PreviewLabs.PlayerPrefs.SetString(Rename.newName + "*Builded", "true");
                PreviewLabs.PlayerPrefs.SetString(Rename.newName + "\t*Builded", levelData);
                PreviewLabs.PlayerPrefs.SetString(Rename.newName + "|*Builded", playerPos);

                PreviewLabs.PlayerPrefs.Flush();

                // Dialog.Level is cleared only after every key built from it has been handled.
                Dialog.Level = string.Empty;
                Dialog.DoItBack = true;

                LevelList.category = "Builded";
                LevelList.GoGenerate = true;
            }
            else
            {
                // objectOne must carry a TextMesh. The length check comes first, so a name that is
                // both short and taken reports "too short".
                var message = (TextMesh) objectOne.GetComponent(typeof (TextMesh));
                if (Rename.newName.Length < 3)
                    message.text = "New name is too short!";
                else
                    message.text = "New name already in use!";

                Dialog.dialogId = 8;
                Dialog.DoIt = true;
            }
        }
        else if (Task == "Upload Level")
        {
            Dialog.dialogId = 6;
            Dialog.DoIt = true;
            NetworkLevelConnection.UploadNow = true;
        }
        else if (Task == "Save")
        {
            // Sends Save to the object named "Main Camera". yield break ends the coroutine.
            GameObject.Find("Main Camera").SendMessage("Save");
            yield break;
        }
        else if (Task == "Download")
        {
            Dialog.dialogId = 6;
            Dialog.DoIt = true;
            NetworkLevelConnection.DownloadNow = true;
        }
        else if (Task == "Delete Custom")
        {
            // Same rebuild as rename, but matching entries are dropped. Example: "a|b" minus "a"
            // leaves "b". Removing the last entry deletes the list key instead of storing an empty
            // string.
            var newList = string.Empty;
            var levels = PreviewLabs.PlayerPrefs.GetString("CustomLevels").Split("|"[0]);
            foreach (var level in levels)
            {
                if (level != Dialog.Level)
                {
                    if (newList == string.Empty)
                        newList = level;
                    else if (newList != string.Empty)
                        newList += "|" + level;
                }
            }

            if (newList == string.Empty)
                PreviewLabs.PlayerPrefs.DeleteKey("CustomLevels");
            else if (newList != string.Empty)
                PreviewLabs.PlayerPrefs.SetString("CustomLevels", newList);

            PreviewLabs.PlayerPrefs.DeleteKey(Dialog.Level + "*Builded");
            PreviewLabs.PlayerPrefs.DeleteKey(Dialog.Level + "\t*Builded");
            PreviewLabs.PlayerPrefs.DeleteKey(Dialog.Level + "|*Builded");

            Dialog.Level = string.Empty;
            Dialog.DoItBack = true;

            PreviewLabs.PlayerPrefs.Flush();

            LevelList.category = "Builded";
            LevelList.GoGenerate = true;
        }
        else if (Task == "Delete Downloaded")
        {
            // Mirrors Delete Custom for the DownloadedLevels list and the "*Downloaded" key
            // suffixes.
            var newList = string.Empty;
            var levels = PreviewLabs.PlayerPrefs.GetString("DownloadedLevels").Split("|"[0]);
            foreach (var level in levels)
            {
                if (level != Dialog.Level)
                {
                    if (newList == string.Empty)
                        newList = level;
                    else if (newList != string.Empty)
                        newList += "|" + level;
                }
            }

            if (newList == string.Empty)
                PreviewLabs.PlayerPrefs.DeleteKey("DownloadedLevels");
            else if (newList != string.Empty)
                PreviewLabs.PlayerPrefs.SetString("DownloadedLevels", newList);

            PreviewLabs.PlayerPrefs.DeleteKey(Dialog.Level + "*Downloaded");
            PreviewLabs.PlayerPrefs.DeleteKey(Dialog.Level + "\t*Downloaded");
            PreviewLabs.PlayerPrefs.DeleteKey(Dialog.Level + "|*Downloaded");

            Dialog.Level = string.Empty;
            Dialog.DoItBack = true;

            PreviewLabs.PlayerPrefs.Flush();

            LevelList.category = "Downloaded";
            LevelList.GoGenerate = true;
        }
    }
}
