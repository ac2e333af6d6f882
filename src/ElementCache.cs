/*
 * Keeps a pool of reusable FreeElement instances for each element type, so elements are recycled
 * rather than instantiated each time. CreateLevelCache starts one GameManager coroutine per level
 * entry, and each one calls CreateElementCache after 0.1 s to fill an array of disabled elements.
 * GetElement walks a type's array round-robin from a stored index and takes the first element
 * whose enabled flag is false. It re-initialises, enables, registers and starts the Idle loop on
 * that element. An element counts as free only while enabled is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ElementCache  {
	/// <summary>
	/// Compares keys by their FREE_ELEMENT_TYPE value, after unboxing each key as an int.
	/// </summary>
	class ElementComparer: IEqualityComparer {
		public int  GetHashCode(object obj){
			Int32 result;
		    Utils.FREE_ELEMENT_TYPE type=(Utils.FREE_ELEMENT_TYPE)((int)obj);
		    result = type.GetHashCode();
		    return result;
	    }
	    public new bool  Equals (object x, object y){
			bool result=false;
		    
			Utils.FREE_ELEMENT_TYPE typeX=(Utils.FREE_ELEMENT_TYPE)((int)x);
			Utils.FREE_ELEMENT_TYPE typeY=(Utils.FREE_ELEMENT_TYPE)((int)y);
		    result = typeX==typeY;
		    return result;
	    }
	}
	/// <summary>
	/// cache maps a type to its FreeElement[] pool; cacheInd maps the same type to the boxed index
	/// GetElement examines next.
	/// </summary>
	private static Hashtable cache = new Hashtable( new ElementComparer());
	private static Hashtable cacheInd = new Hashtable( new ElementComparer());
	
	/// <summary>
	/// Holds elements made after a full pass over a pool found none free; they are never put into a
	/// pool, and they are disposed only by ClearCache.
	/// </summary>
	private static List<FreeElement> additionalElements= new List<FreeElement>();
	
	// clears all caches and destroys all cached elements
	public static void ClearCache(){
		
		foreach(DictionaryEntry entry in cache){
			FreeElement[] els = (FreeElement[])entry.Value;
			if(els != null){
				for(int i=0; i<els.Length; i++){
					if(els[i]!=null)
						els[i].Dispose();
				}
			}
		}
		// The tables are cleared after the loop because changing a Hashtable while enumerating it
		// throws.
		cache.Clear();
		cacheInd.Clear();
		
		for(int i=0; i<additionalElements.Count; i++){
			additionalElements[i].Dispose();
		}
		additionalElements.Clear();
	}
	
	public static void CreateLevelCache (LevelInfo level, int count) {
		CreateLevelCache(level.elementList, count);
	}
	
	// creates level element cache
	public static void CreateLevelCache (List<ElementInfoOnLevel> elementList, int count) {
		float timePeriod=Time.realtimeSinceStartup;
		
		if(elementList!=null){
			for(int i=0; i<elementList.Count; i++){
				// Every type receives the same count argument; the entry's own count property is
				// not read here.
				GameManager.StartCor(CreateElementCacheCor(elementList[i].elementType, count));
			}
		}
	}
	
	// creates element cache of the following type with the volume of count
	public static void CreateElementCache (Utils.FREE_ELEMENT_TYPE type, int count) {
		// An existing array at least count long is kept. For example, with a 10-slot array and
		// count 5, slots 0–4 get new elements and slots 5–9 keep their old ones.
		if(!cache.ContainsKey(type) || cache[type]==null || ((FreeElement[])cache[type]).Length<count){
			cache[type] = new FreeElement[count];
			cacheInd[type] = 0;
		}
		
		// create elements and add to the cache
		for(int i=0; i<count; i++){
			FreeElement el = ElementPrefabFactory.CreateElement(type);
			el.enabled = false;
			// Both the script and the GameObject are disabled, so GetElement treats the element as
			// free.
			el.gameObject.SetActiveRecursively(false);
			((FreeElement[])cache[type])[i] = el;
		}
		cacheInd[type] = (0);
	}
	
	// creates the element cache after some time
	public static IEnumerator CreateElementCacheCor(Utils.FREE_ELEMENT_TYPE type, int count)
	{
		yield return new WaitForSeconds(0.1f);
		ElementCache.CreateElementCache( type,  count); 
	}
	
	// returns the element from the type incoming
	public static FreeElement GetElement (Utils.FREE_ELEMENT_TYPE type) {
		FreeElement el = null;
		bool cacheExist = cache.ContainsKey(type);
		if(cacheExist){
			int i=0;
			// Loops until it holds a non-null, disabled element; i counts slots examined. With
			// Length 3, index 2 and all elements busy, it checks slots 2, 0 and 1, then i is 3 and
			// it creates a new element.
			while(el==null || el.enabled){
				// A zero-length array takes this branch at once, so the modulo below never divides
				// by zero.
				if(i>=((FreeElement[])cache[type]).Length){ 
					// if there is no elements in cache, creates the new
					el = ElementPrefabFactory.CreateElement(type);
					el.Reset();
	
					ElementPrefabFactory.ResetElement(el);
					
					el.enabled = true;
					el.gameObject.SetActiveRecursively(true);
					GameManager.RegisterElement(el);

					el.PlayLoop("Idle");
					additionalElements.Add(el);
					return el;
				}
				// moves the index for next element
				int ind = (int)cacheInd[type];
				// The index advances before the read, so the next call starts just past the slot
				// returned now.
				cacheInd[type] = (ind+1)%((FreeElement[])cache[type]).Length;
				// gets the element for test
				
				el = ((FreeElement[])cache[type])[ind];
				i++;
			}
		}else{
			// With no pool for the type, the new instance is not tracked, so ClearCache will not
			// dispose it.
			el = ElementPrefabFactory.CreateElement(type);
		}	
		if(el!=null){
			ElementPrefabFactory.ResetElement(el);
			el.Reset();


			el.enabled = true;
			el.gameObject.SetActiveRecursively(true);
			GameManager.RegisterElement(el);

			el.PlayLoop("Idle");
		}
		return el;
	}
}
