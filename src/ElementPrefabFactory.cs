/*
 * Rebuilds ElementStorage's three static lookups in Awake, in play mode only, from the inspector
 * prototypes. CreateElement instantiates a type's prefab and attaches its sprite sheet and
 * animation. ResetElement reattaches both for the element's own type, and both methods run
 * InitData. Both methods need Awake to have run. A type with no prototype throws
 * KeyNotFoundException, and two prototypes with the same name throw ArgumentException in Awake.
 */
using UnityEngine;

public class ElementPrefabFactory : MonoBehaviour {
	static ElementPrefabFactory _instance = null;
	public ElementStorage[] elementPrototypes;
	
	void  Awake (){
		_instance = this;
		if (Application.isPlaying) {
			// The dictionaries are static and outlive this component, so they are emptied first to
			// avoid duplicate-key errors when Awake runs again.
			ElementStorage.animationLookup.Clear();
			ElementStorage.cointainerLookup.Clear();
			ElementStorage.prefabLookup.Clear();
			for(int i=0; i<elementPrototypes.Length; i++){
				ElementStorage.animationLookup.Add(elementPrototypes[i].name, elementPrototypes[i].animationResources);
				ElementStorage.cointainerLookup.Add(elementPrototypes[i].name, elementPrototypes[i].cointainerResources);
				ElementStorage.prefabLookup.Add(elementPrototypes[i].name, elementPrototypes[i].prefab);
			}
		}
	}
	
	public static FreeElement CreateElement (Utils.FREE_ELEMENT_TYPE elementType) {
		FreeElement element = null;
		element = (FreeElement)Instantiate(ElementStorage.prefabLookup[elementType]);
		element.spriteContainer = ElementStorage.cointainerLookup[elementType];
		element.animation = ElementStorage.animationLookup[elementType];
		element.InitData();
		return element;
	}
	
	public static void ResetElement(FreeElement el) {
		el.spriteContainer = ElementStorage.cointainerLookup[el.GetElementType()];
		el.animation = ElementStorage.animationLookup[el.GetElementType()];
		
		el.InitData();
	}
}
