/*
 * Opens the on-screen keyboard, prefilled with NewLevel.LevelName, when a touch's ray hits this
 * object. While the keyboard is active, its text is cut to 16 characters and copied back into
 * NewLevel.LevelName. The reference is dropped once the keyboard reports done.
 */
using UnityEngine;

[System.Serializable]
public class NewName : MonoBehaviour
{
    private iPhoneKeyboard keyboard;

    public virtual void Update()
    {
        if (Input.touchCount > 0)
        {
            var ray = Camera.main.ScreenPointToRay(Input.touches[0].position);

            var hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject == gameObject)
                    keyboard = iPhoneKeyboard.Open(NewLevel.LevelName);
            }
        }

        if (keyboard != null)
        {
            if (keyboard.active)
            {
                if (keyboard.text.Length > 16)
                    keyboard.text = keyboard.text.Substring(0, 16);

                NewLevel.LevelName = keyboard.text;
            }
        }

        if (keyboard != null)
        {
            if (keyboard.done == true)
                keyboard = null;
        }
    }
}
