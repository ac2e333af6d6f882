/*
 * Serializable pairing of a name with its ElementResources, plus a shared lookup.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ElementRotateStorage
{
	public ElementResources ObjectResources = null;
	public string name = string.Empty;
	
	/// <summary>
	/// Static, so all instances share it, and Unity does not serialize it.
	/// </summary>
	static public Dictionary<string, ElementResources> lookup = new Dictionary<string, ElementResources>();
}
