/*
 * Holds an empty Red(bool) handler and adds no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildingBlock : MonoBehaviour
{
	public BuildingBlock ()
	{
	}

	public virtual void Red (bool isRed)
	{
	}
}
