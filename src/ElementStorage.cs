/*
 * An inspector-serialisable record that ties an element type to its prefab, sprite sheet and
 * animation. The static dictionaries, keyed by type, are filled by ElementPrefabFactory.Awake.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ElementStorage
{
	public Utils.FREE_ELEMENT_TYPE name;
	public OTAnimation animationResources;
	public OTObject prefab;
	public OTSpriteSheet cointainerResources;
	
	public static Dictionary<Utils.FREE_ELEMENT_TYPE, OTAnimation> animationLookup = new Dictionary<Utils.FREE_ELEMENT_TYPE, OTAnimation>();
	public static Dictionary<Utils.FREE_ELEMENT_TYPE, OTSpriteSheet> cointainerLookup = new Dictionary<Utils.FREE_ELEMENT_TYPE, OTSpriteSheet>();
	public static Dictionary<Utils.FREE_ELEMENT_TYPE, OTObject> prefabLookup = new Dictionary<Utils.FREE_ELEMENT_TYPE, OTObject>();
}
