/*
 * When enabled, waits half a second, then activates Menu with its children and deactivates this
 * object and all of its children.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuLoader : MonoBehaviour
{
    public GameObject Menu;

    public virtual void OnEnable()
    {
        StartCoroutine(ShowMenu());
    }

    public virtual IEnumerator ShowMenu()
    {
        yield return new WaitForSeconds(0.5f);

        Menu.SetActiveRecursively(true);
        gameObject.SetActiveRecursively(false);
    }
}
