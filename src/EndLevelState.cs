/*
 * A mutable holder of a level's end conditions and results, with get/set properties over private
 * fields and no validation or logic. The defaults are score and elementCount -1, destroyCount 100,
 * endLevelType ClumpingElement, surviveTime 20.0, nightmareEndCount 20 and manaEndCount 200.
 */
using UnityEngine;

public class EndLevelState {
	
	/// <summary>
	/// Has no initializer, so it starts as the enum's zero value, as does badEndLevelType.
	/// </summary>
	private Utils.FREE_ELEMENT_TYPE _elementType;
	
	private BadEndType _badEndLevelType;
	private float _badEndLevelValue;
	private float _goodEndLevelValue;
	private float _goodEndLevelValueSingle;
	
	/// <summary>
	/// Starts at -1 rather than 0; this class gives that value no meaning of its own.
	/// </summary>
	private int _score = -1;
	private int _elementCount = -1;
	private int _destroyCount = 100;
	
	private EndType _endLevelType = EndType.ClumpingElement;
	private float _surviveTime = 20.0f;
	
	private int _nightmareEndCount = 20;
	private int _manaEndCount = 200;
	
	//property
	public int score {
		set {
		    _score = value;
		} 
		get {
			return _score;
		}
	}
	
	public int elementCount {
		set {
		    _elementCount = value;
		} 
		get {
			return _elementCount;
		}
	}
	
	public Utils.FREE_ELEMENT_TYPE elementType {
		set {
		    _elementType = value;
		} 
		get {
			return _elementType;
		}
	}
	
	public int destroyCount {
		set {
		    _destroyCount = value;
		} 
		get {
			return _destroyCount;
		}
	}
	
	public EndType endLevelType {
		set {
		    _endLevelType = value;
		} 
		get {
			return _endLevelType;
		}
	}
	
	public BadEndType badEndLevelType {
		set {
		    _badEndLevelType = value;
		} 
		get {
			return _badEndLevelType;
		}
	}
	
	public float badEndLevelValue {
		set {
		    _badEndLevelValue = value;
		} 
		get {
			return _badEndLevelValue;
		}
	}
	
	public float goodEndLevelValue {
		set {
		    _goodEndLevelValue = value;
		} 
		get {
			return _goodEndLevelValue;
		}
	}
	
	public float goodEndLevelValueSingle {
		set {
		    _goodEndLevelValueSingle = value;
		} 
		get {
			return _goodEndLevelValueSingle;
		}
	}
	
	public float surviveTime {
		set {
		    _surviveTime = value;
		} 
		get {
			return _surviveTime;
		}
	}
	
	public int nightmareEndCount {
		set {
		    _nightmareEndCount = value;
		} 
		get {
			return _nightmareEndCount;
		}
	}
	
	public int manaEndCount {
		set {
		    _manaEndCount = value;
		} 
		get {
			return _manaEndCount;
		}
	}
	
	//---------------------------------------------------------------------
}
