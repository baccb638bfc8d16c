/*
 * Holds only a public TextMesh reference, title, and has no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class categoryTab : MonoBehaviour
{
       public TextMesh title;
}
