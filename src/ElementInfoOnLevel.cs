/*
 * A plain pair of an element type and a count with get/set properties; ElementCache reads only
 * elementType from list entries.
 */
using UnityEngine;

public class ElementInfoOnLevel  {
	private Utils.FREE_ELEMENT_TYPE _elementType; 
	private int _count;
	
	public ElementInfoOnLevel(Utils.FREE_ELEMENT_TYPE elType, int count) {
		_elementType = elType;
		_count = count;
	}
	
	public Utils.FREE_ELEMENT_TYPE elementType {
		set {
		    _elementType = value;
		}
		get {
			return _elementType;
		}
	}
	
	public int count {
		set {
		    _count = value;
		}
		get {
			return _count;
		}
	}
}
