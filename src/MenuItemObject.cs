/*
 * Serializable menu entry holding an OTObject, an angle and a name.
 */
using UnityEngine;

[System.Serializable]
public class MenuItemObject
{
	public OTObject moveObject = null;
	public float angle = 0.0f;
	public string name = string.Empty;
}
