/*
 * Lets the player name a new built level and open the builder with it. The static LevelName is
 * reset on enable and written by NewName's keyboard input. Update strips it, mirrors it to
 * nameIndicator and drives the build button's press texture. Releasing a touch that began on
 * BuildButton calls BuildLevel, which stores an accepted name in Slots.selectedSlot and loads the
 * Builder scene.
 */
using UnityEngine;

[System.Serializable]
public class NewLevel : MonoBehaviour
{
    public static string LevelName;
    public TextMesh nameIndicator;
    public TextMesh info;
    public GameObject BuildButton;
    public scroll Scroll;
    private bool isClicked;
    public Texture DownImage;
    public Texture UpImage;

    public virtual void OnEnable()
    {
        // Each enable resets the name prompt and clears any earlier error message.
        LevelName = "Name..";
        info.text = string.Empty;
    }

    public virtual void Update()
    {
        // Stripped every frame, before a build press can read it, because "*", "|" and tab are
        // the separators in stored keys and lists; a name containing them would corrupt those keys.
        LevelName = LevelName.Replace("*", string.Empty);
        LevelName = LevelName.Replace("|", string.Empty);
        LevelName = LevelName.Replace("\t", string.Empty);

        if (Input.touchCount > 0)
        {
            var touch = Input.touches[0];

            var ray = Camera.main.ScreenPointToRay(Input.touches[0].position);

            var hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit))
            {
                // As in MenuButton, the press counts only if the touch began on BuildButton. Any
                // touch elsewhere, or no touch, disarms it.
                if (hit.collider.gameObject == BuildButton)
                {
                    if (touch.phase == TouchPhase.Began)
                        isClicked = true;

                    if (touch.phase == TouchPhase.Ended && isClicked)
                        BuildLevel();
                }
                else
                    isClicked = false;
            }
            else
                isClicked = false;
        }
        else
            isClicked = false;

        if (isClicked)
            BuildButton.renderer.material.mainTexture = DownImage;
        else
            BuildButton.renderer.material.mainTexture = UpImage;

        nameIndicator.text = LevelName;
    }

    public virtual void BuildLevel()
    {
        // The in-use check runs first, so a short name that is already taken reports "in use".
        // Names need at least 3 characters.
        if (PreviewLabs.PlayerPrefs.HasKey(LevelName + "*Builded"))
            info.text = "Name already in use!";
        else if (LevelName.Length < 3)
            info.text = "Name is too short!";
        else
        {
            Slots.selectedSlot = LevelName;

            Application.LoadLevel("Builder");
        }
    }
}
