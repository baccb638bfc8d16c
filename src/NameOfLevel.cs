/*
 * On enable, shows Dialog.Level in this object's TextMesh, prefixed with "Level " when isPre is
 * set.
 */
using UnityEngine;

[System.Serializable]
public class NameOfLevel : MonoBehaviour
{
    public bool isPre;

    public virtual void OnEnable()
    {
        var text = (TextMesh) gameObject.GetComponent(typeof (TextMesh));

        if (isPre)
            text.text = "Level " + Dialog.Level;
        else
            text.text = Dialog.Level;
    }
}
