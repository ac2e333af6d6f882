using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class TouchManager : MonoBehaviour
{
	// The phase of the application that we are currently in
	enum TouchState
	{
		Reset,
		Waiting,
		Tracking,
		Analyize
	}
	
	
	// Application Vars used for touch gesture recognition
	TouchState _state;										// What state of touch are we in?
	float _fltLastTouchTime;								// when the last touch event was registered
	bool _bolZoomRot;										// wether a zoom or rotate event occured
	/// <summary>
	/// A finger counts as lifted once it has gone this many seconds (0.02) without an update.
	/// </summary>
	float _fltTouchDelta = .02f;							// Total delayed time for accomidating for multi-touches
	/// <summary>
	/// Indexed directly by Touch.fingerId, so finger ids must stay within 0-4 or these arrays
	/// throw.
	/// </summary>
	bool[] _bolFingerDown = new bool[5] {false,false,false,false,false};		// Which fingers were pressed down
	Vector2[] _vecFingerDownPosition = new Vector2[5];		// Where the fingers were pressed down
	Vector2[] _vecFingerCurrentPosition = new Vector2[5];	// Where the fingers are currently located
	Vector2[] _vecFingerLastPosition = new Vector2[5];		// Where the fingers were before the current location
	float[] _fltFingerLastTouchTime = new float[5];			// when each finger was last updated
	List<int>[] _intFingerTracking = new List<int>[5];		// The directions for each finger moved
	List<TouchListener> _listeners = new List<TouchListener>();
	
	/// <summary>
	/// Enables multi-touch and creates the finger tracking lists
	/// </summary>
	void Start()
	{
		Input.multiTouchEnabled = true;
		for(int i = 0;i < 5;i++)
		{
			_intFingerTracking[i] = new List<int>();
		}
	}
	
	/// <summary>
	/// Frame Update.  
	/// 
	/// We will switch through each state checking to see what
	/// is the best course of action.
	/// </summary>
	protected void Update()
	{
		
		// Cache the number of touches and state of each touch
		int intNumTouches = Input.touchCount;
		// Cached once so every finger in this frame is read from the same snapshot.
		Touch[] arrTouches = Input.touches;
		
		// Switch through the states, checking to see what is currently happening
		switch(_state)
		{
			case TouchState.Reset:
				ResetTouchState();
				break;
			case TouchState.Waiting:
				for ( int i = 0; i < intNumTouches; i++ )
				{
					// Fire off an OnTouch event
					OnTouch();
					
					Touch item = arrTouches[i];
					
					// If the touch is canceled, stop checking for touch events
					if ( item.phase == TouchPhase.Canceled )
					{
						// Returns without changing _state, so the same state runs again next
						// frame.
						return;
					}
					
					// if the current touch's phase is not ended, and the touch is new
					if ( ( item.phase != TouchPhase.Canceled ) &&
						( item.phase != TouchPhase.Ended ) )
					{
						// Registering a finger here only, in Waiting, means fingers added after
						// tracking starts are ignored until the next reset.
						if ( ! _bolFingerDown[item.fingerId] )
						{
							
							// Finger is new, so it gets it's default values
							// attached to this touch.  This is the only place new
							// touch events can be accounted for
							_bolFingerDown[item.fingerId] = true;
							_vecFingerDownPosition[item.fingerId] = item.position;
							_vecFingerCurrentPosition[item.fingerId] = item.position;
							_vecFingerLastPosition[item.fingerId] = item.position;
							_fltFingerLastTouchTime[item.fingerId] = Time.time;
							_fltLastTouchTime = Time.time;
							
						}
						else if (_bolFingerDown[item.fingerId])
						{
							// Finger already is down, so we will just update the
							// direction of the finger since the last touch event
							Vector2 v = item.position;
							if(v != _vecFingerLastPosition[item.fingerId])
							{
								float fltAngle = GetAngle(item.position,_vecFingerLastPosition[item.fingerId]);
								int intDir = GetDirection(fltAngle);
								_intFingerTracking[item.fingerId].Add(intDir);
								// Last takes the old current before current moves on, so the pair
								// always spans one sampled step.
								_vecFingerLastPosition[item.fingerId] = _vecFingerCurrentPosition[item.fingerId];
								_vecFingerCurrentPosition[item.fingerId] = v;
							}
							else
							{
								// 0 marks a frame with no movement; moving frames record direction
								// codes 1-8 from GetDirection.
								_intFingerTracking[item.fingerId].Add(0);
							}
							_fltFingerLastTouchTime[item.fingerId] = Time.time;
						}
					}
					else if ( item.phase == TouchPhase.Ended )
					{
						// Finger has ended, so we will track the last position
						// of this finger and update the last touch event time
						_vecFingerLastPosition[item.fingerId] = _vecFingerCurrentPosition[item.fingerId];
						_vecFingerCurrentPosition[item.fingerId] = item.position;
						_fltFingerLastTouchTime[item.fingerId] = Time.time;
						Vector2 v = item.position;
						if(v != _vecFingerLastPosition[item.fingerId])
						{
							float fltAngle = GetAngle(item.position,_vecFingerLastPosition[item.fingerId]);
							int intDir = GetDirection(fltAngle);
							_intFingerTracking[item.fingerId].Add(intDir);
						}
						else
						{
							_intFingerTracking[item.fingerId].Add(0);
						}
						
						// Change the touch state to analyized
						_state = TouchState.Analyize;
						// Leaves the touch loop only. The switch ends at the break below.
						break;
						
					}
					
					// If the total time for all possible events has been
					// passed, then we process the touch events separate from
					// multi-finger touch.
					if ( ( Time.time - _fltLastTouchTime ) > _fltTouchDelta )
					{
						
						// One finger drag events
						if ( ! _bolFingerDown[1] )
						{
							// A one-finger drag is reported only while finger 1 is not down.
							OnDragStart(_vecFingerCurrentPosition[0]);
						}
						
						// Change to the tracking state
						_state = TouchState.Tracking;
						break;
					}
				}
				break;
			case TouchState.Tracking:
				for ( int i = 0; i < intNumTouches; i++ )
				{
					
					// Fire off an OnTouch event
					OnTouch();
					
					Touch item = arrTouches[i];
					// If the touch is canceled, stop checking for touch events
					if ( item.phase == TouchPhase.Canceled )
					{
						return;
					}
					
					// Update the direction of the finger dragged
					if ( item.phase != TouchPhase.Canceled && _bolFingerDown[item.fingerId] )
					{
						Vector2 v = item.position;
						if(v != _vecFingerLastPosition[item.fingerId])
						{
							float fltAngle = GetAngle(item.position,_vecFingerLastPosition[item.fingerId]);
							int intDir = GetDirection(fltAngle);
							_intFingerTracking[item.fingerId].Add(intDir);
							_vecFingerLastPosition[item.fingerId] = _vecFingerCurrentPosition[item.fingerId];
							_vecFingerCurrentPosition[item.fingerId] = v;
						}
						else
						{
							_intFingerTracking[item.fingerId].Add(0);
						}
						_fltFingerLastTouchTime[item.fingerId] = Time.time;
					}
				}
				
				// Look for a one finger drag
				if ( ! _bolFingerDown[1] )
				{
					OnDrag(_vecFingerCurrentPosition[0]);
				}
				
				// Look for a two finger zoom / rotation
				if ( ( _bolFingerDown[0] ) && ( _bolFingerDown[1] ) && ( ! _bolFingerDown[2] ) )
				{
					// calculate current distance vs last distance
					Vector2 D1Last = _vecFingerLastPosition[1] - _vecFingerLastPosition[0];
					Vector2 D1Current = _vecFingerCurrentPosition[1] - _vecFingerCurrentPosition[0];
					
					// Normalize the 2 vectors
					Vector2 D1LastNormal = D1Last / D1Last.magnitude;
					Vector2 D1CurrentNormal = D1Current / D1Current.magnitude;
					
					// calculate the dot product to establish how similiar the angles are
					float fltDeltaMag =  D1Last.magnitude - D1Current.magnitude;
					float fltDeltaDot = Vector2.Dot(D1LastNormal,D1CurrentNormal);
					// A dot product below 0.9998 means the line between the two fingers turned by
					// more than about 1.15 degrees. That counts as rotation, not zoom.
					if ( fltDeltaDot < .9998f )
					{
						float fltDeltaAngle = Mathf.Acos(fltDeltaDot);
						if ( fltDeltaAngle > 1.570796314626932e-05 )
						{
							
							Vector3 D1Last3D = new Vector3(D1Last.x,D1Last.y,0);
							Vector3 D1Current3D = new Vector3(D1Current.x,D1Current.y,0);
							Vector3 crossProduct = Vector3.Cross(D1Last3D,D1Current3D).normalized;
							// A z of -1 means the finger line turned clockwise from the last
							// sample to the current one. That is reported as OnRotate(true).
							if ( crossProduct.z == -1f )
							{
								OnRotate(true);
							}
							else
							{
								OnRotate(false);
							}
							_bolZoomRot = true;
						}
						
					}
					else if ( Mathf.Abs(fltDeltaMag) > 5f )
					{
						// the two positions are the same distance apart,
						// so there is possibility of a zoom gesture,
						// calculate the distance apart so we know which way to zoom.
						if ( fltDeltaMag > 0 )
						{
							// Zoom out ( spreading apart )
							OnZoom(false);
						}
						else
						{
							// Zoom in ( getting closer )
							OnZoom(true);
						}
						_bolZoomRot = true;
					}
				}
				
				for(int i =0;i < 5;i++)
				{
					// The first finger that has gone quiet ends tracking for the whole touch.
					if ( _bolFingerDown[i] && ( Time.time - _fltFingerLastTouchTime[i] ) > _fltTouchDelta )
					{
						
						
						// One finger drag end
						if ( ! _bolFingerDown[1] )
						{
							OnDragEnd(_vecFingerCurrentPosition[0]);
						}
						
						// If we registered a zoom or rotate event, then we will
						// reset touch state and wait for more finger action
						if ( _bolZoomRot )
						{
							_state = TouchState.Reset;
						}
						else
						{
							// If we didn't, then it's a simple touch event so
							// we'll analyize the touch events
							_state = TouchState.Analyize;
						}
					}
				}
				break;
			case TouchState.Analyize:
				
				// Tally all the fingers down right now
				int intFingersDown = 0;
				for ( int i = 0; i < 5; i++ )
				{
					if ( _bolFingerDown[i] )
					{
						// Freezes the end position before CleanFinger trims the direction samples.
						_vecFingerLastPosition[i] = _vecFingerCurrentPosition[i];
						CleanFinger(i);
						intFingersDown++;
					}
				}
				
				// Record the total movement / distance fingers traveled
				int intTrackingCount = -1;					// How many steps did the finger travel
				int intDistance = -1;						// How far did that finger travel
				int intDirection = 0;						// What was the final direction of this finger
				// An x of -1 marks "not set yet" for the averages below.
				Vector2 vecAveStart = new Vector2(-1,0);	// what was the average position of the start position
				Vector2 vecAveEnd = new Vector2(-1,0);		// what was the average position of the end position
				
				// Calculate Average Position Info
				for(int i=0;i < 5;i++)
				{
					if ( _bolFingerDown[i] )
					{
						// Calcuate Average Tracking Count
						if ( intTrackingCount > -1 )
						{
							// This is a running pairwise average, so later fingers weigh more.
							// Counts 10, 20 and 30 give (10+20)/2 = 15, then (15+30)/2 = 22.
							intTrackingCount = (intTrackingCount + _intFingerTracking[i].Count ) / 2;
						}
						else
						{
							intTrackingCount = _intFingerTracking[i].Count;
						}
						
						// Calculate Average Tracking Distance
						if ( intDistance > -1 )
						{
							intDistance = ( intDistance + (int) Vector2.Distance(_vecFingerDownPosition[i],_vecFingerLastPosition[i]) ) / 2;
						}
						else
						{
							intDistance = (int) Vector2.Distance(_vecFingerDownPosition[i],_vecFingerLastPosition[i]);
						}
						
						// Calcuate Average Start Position
						if ( vecAveStart.x > -1 )
						{
							vecAveStart.x = (vecAveStart.x + _vecFingerDownPosition[i].x ) / 2;
							vecAveStart.y = (vecAveStart.y + _vecFingerDownPosition[i].y ) / 2;
						}
						else
						{
							vecAveStart.x = _vecFingerDownPosition[i].x;
							vecAveStart.y = _vecFingerDownPosition[i].y;
						}
						
						// Calcuate Average End Position
						if ( vecAveEnd.x > -1 )
						{
							vecAveEnd.x = (vecAveEnd.x + _vecFingerLastPosition[i].x ) / 2;
							vecAveEnd.y = (vecAveEnd.y + _vecFingerLastPosition[i].y ) / 2;
						}
						else
						{
							vecAveEnd.x = _vecFingerLastPosition[i].x;
							vecAveEnd.y = _vecFingerLastPosition[i].y;
						}
						
						// Calculate the direction of this finger
						float fltAngle = GetAngle(vecAveEnd, vecAveStart);
						// Recomputed for each finger, so the result comes from the averages after
						// the last finger down.
						intDirection = GetDirection(fltAngle);
					}
				}
				
				// Handle Tap, Flick, Gesture
				if ( intTrackingCount <= 30 && intDistance <= 15 )
				{
					// A Tap Event has occurred
					OnTap(intFingersDown,vecAveStart);
				}
				else if ( intTrackingCount <= 1 && intDistance > 15 )
				{
					// A Flick event has occurred
					OnFlick(intFingersDown,vecAveStart,intDirection,intDistance);
				}
				else
				{
					// Simplify the gestures, and invoke a gesture event
					for(int i =0;i < 5;i++)
					{
						if ( _bolFingerDown[i] )
						{
							SignatureFinger(i);
						}
					}
					// The gesture string is built from finger 0 only.
					OnGesture(FingerString(0));
				}
				
				// Reset the touch state
				_state = TouchState.Reset;
				break;
		}
	}
	
	/// <summary>
	/// Calculates the angle between two points
	/// </summary>
	private float GetAngle(Vector2 P1,Vector2 P2)
	{
		float fltAngle;
		Vector3 v1 = new Vector3(P1.x,P1.y,0);
		Vector3 v2 = new Vector3(P2.x,P2.y,0);
		
		// Compute vector from origin to move direction stored in variable v.
		Vector3 v = v2 - v1;
		
		// Isolate the x vector we are looking at.
		Vector3 u = new Vector3(-1,0,0);
		
		// compute the angle between v and the x asis
		fltAngle = Vector3.Angle(v,u);
		// Mirrors the angle into 180-360 when P1 is not above P2, so the result covers the full
		// 0-360 range.
		if ( P1.y <= P2.y )
		{
			fltAngle = 360 - fltAngle;
		}
		return fltAngle;
	}
	
	/// <summary>
	/// Gets the direction of the finger based on the angle
	/// that we derived in the GetAngle method.
	/// </summary>
	private int GetDirection(float fltAngle)
	{
		// Eight 45-degree sectors. Code 7 wraps around 0/360, and the -1 default is returned only
		// for a NaN angle.
		int intDirection = -1;
		if ( fltAngle > 22.5 && fltAngle <= 67.5 )
		{
			intDirection = 8;
		}
		else if ( fltAngle > 67.5 && fltAngle <= 112.5 )
		{
			intDirection = 1;
		}
		else if ( fltAngle > 112.5 && fltAngle <= 157.5 )
		{
			intDirection = 2;
		}
		else if ( fltAngle > 157.5 && fltAngle <= 202.5 )
		{
			intDirection = 3;
		}
		else if ( fltAngle > 202.5 && fltAngle <= 247.5 )
		{
			intDirection = 4;
		}
		else if ( fltAngle > 247.5 && fltAngle <= 292.5 )
		{
			intDirection = 5;
		}
		else if ( fltAngle > 292.5 && fltAngle <= 337.5 )
		{
			intDirection = 6;
		}
		else if ( fltAngle > 337.5 || fltAngle <= 22.5 )
		{
			intDirection = 7;
		}
		return intDirection;
	}
	
	/**
    * Function to reset the touch state back to default
    */
	private void ResetTouchState()
	{
		_state = TouchState.Waiting;
		_bolZoomRot = false;
		_bolFingerDown[0] = false;
		_bolFingerDown[1] = false;
		_bolFingerDown[2] = false;
		_bolFingerDown[3] = false;
		_bolFingerDown[4] = false;
		_intFingerTracking[0].Clear();
		_intFingerTracking[1].Clear();
		_intFingerTracking[2].Clear();
		_intFingerTracking[3].Clear();
		_intFingerTracking[4].Clear();
	}
	
	
	/// <summary>
	/// Drops up to two samples from each end, then removes any direction that matches neither
	/// neighbour. The last entry is compared only with the one before it.
	/// </summary>
	private void CleanFinger(int id)
	{
		if ( _intFingerTracking[id].Count > 0 )
		{
			_intFingerTracking[id].RemoveAt(0);
		}
		
		if ( _intFingerTracking[id].Count > 0 )
		{
			_intFingerTracking[id].RemoveAt(_intFingerTracking[id].Count - 1);
		}
		
		if ( _intFingerTracking[id].Count > 0 )
		{
			_intFingerTracking[id].RemoveAt(0);
		}
		
		if ( _intFingerTracking[id].Count > 0 )
		{
			_intFingerTracking[id].RemoveAt(_intFingerTracking[id].Count - 1);
		}
		
		for ( int i =1;i < _intFingerTracking[id].Count;i++ )
		{
			if ( _intFingerTracking[id].Count != 0 )
			{
				if ( i < _intFingerTracking[id].Count-1 )
				{
					if ( ( _intFingerTracking[id][i] != _intFingerTracking[id][i-1] ) &&
						( _intFingerTracking[id][i] != _intFingerTracking[id][i+1] ) )
					{
						// i-- keeps the scan at the same index after the list shifts left.
						_intFingerTracking[id].RemoveAt(i);
						i--;
					}
				}
				else
				{
					if ( _intFingerTracking[id][i] != _intFingerTracking[id][i-1] )
					{
						_intFingerTracking[id].RemoveAt(i);
						i--;
					}
				}
			}
		}
	}
	/// <summary>
	/// Removes the earlier of two equal neighbouring directions. After each removal the scan
	/// restarts at the front.
	/// </summary>
	private void SignatureFinger(int id)
	{
		for ( int i =1;i < _intFingerTracking[id].Count;i++ )
		{
			if ( _intFingerTracking[id][i-1] == _intFingerTracking[id][i] )
			{
				_intFingerTracking[id].RemoveAt(i-1);
				i = 0;
			}
		}
	}
	
	private string FingerString(int id)
	{
		string strGesture = string.Empty;
		for ( int i =0;i < _intFingerTracking[id].Count;i++ )
		{
			strGesture += _intFingerTracking[id][i].ToString();
		}
		return strGesture;
	}
	
	//Compute the Levenshtein Distance between two strings
	public int LevenshteinDistance(string s, string t)
	{
    	int n = s.Length;
    	int m = t.Length;
    	int[,] d = new int[n + 1, m + 1];
     
    	if (n == 0)
        	return m;
     
    	if (m == 0)
        	return n;
     
    	// The first column and row hold the costs of turning a prefix into an empty string.
    	for (int i = 0; i <= n; d[i, 0] = i++) ;
     
    	for (int j = 0; j <= m; d[0, j] = j++) ;
     
    	for (int i = 1; i <= n; i++)
    	{
        	for (int j = 1; j <= m; j++)
        	{
            	int cost = (t[j - 1] == s[i - 1]) ? 0 : 1;
            	d[i, j] = System.Math.Min(System.Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
        	}
    	}
    	return d[n, m];
	}
	
	/**
	 * Adds the gameObject to the list of items that can receive delegates.
	 *
	 * go - the game object to add to the listeners list
	 */
	public void AddListener(int priority,object go)
	{
		TouchListener objTouchListener = new TouchListener();
		objTouchListener.go = go;
		objTouchListener.priority = priority;
		_listeners.Add(objTouchListener);
		// Re-sorted on every add so higher priority is called first. Equal priorities may come out
		// in any order, since List.Sort is not stable.
		_listeners.Sort(SortListeners);
	}
	
	/// <summary>
	/// A descending comparer: a larger priority sorts earlier.
	/// </summary>
	private int SortListeners(TouchListener A,TouchListener B)
	{
		if ( B.priority > A.priority )
		{
			return 1;
		}
		if ( B.priority < A.priority )
		{
			return -1;
		}
		return 0;
	}
	
	/**
	 * Calls back an OnTouch() method for all of the listeners.
	 */
	protected void OnTouch()
	{
		bool bolResult = false;
		foreach ( TouchListener objListener in _listeners )
		{
			Type objType = objListener.go.GetType();
			// Looked up by public name on each call. Listeners without the method are skipped.
			MethodInfo method = objType.GetMethod("OnTouch");
			if ( method != null && bolResult == false )
			{
				// The method must return bool, or the cast throws. Once one listener returns true,
				// the later listeners are not called.
				object objResult = method.Invoke(objListener.go, null);
				bolResult = (bool) objResult;
			}
		}
	}
	
	/**
	 * Calls back an OnTap() method for all of the listeners.
	 *
	 * intFingers - how many fingers were tapped
	 * vecPosition - the point where the finger(s) that tapped was/were placed.
	 */
	protected void OnTap(int intFingers,Vector2 vecPosition)
	{
		object[] arrParams = new object[] { intFingers, vecPosition };
		bool bolResult = false;
		foreach ( TouchListener objListener in _listeners )
		{
			Type objType = objListener.go.GetType();
			MethodInfo method = objType.GetMethod("OnTap");
			if ( method != null && bolResult == false )
			{
				object objResult = method.Invoke(objListener.go, arrParams);
				bolResult = (bool) objResult;
			}
		}
	}
	
	/**
	 * Calls back an OnFlick() method for all of the listeners.
	 *
	 * intFingers - how many fingers were tapped
	 * vecPosition - the point where the finger(s) that tapped was/were placed.
	 * intDirection - the direction of the flick:
	 * 				1 is North
	 * 				2 is North West
	 * 				3 is West
	 * 				4 is South West
	 * 				5 is South
	 * 				6 is South East
	 * 				7 is East
	 * 				8 is North East
	 * intMagnatude - how far the finger traveled
	 */
	protected void OnFlick(int intFingers,Vector2 vecPosition,int intDirection,int intMagnatude)
	{
		object[] arrParams = new object[] { intFingers, vecPosition, intDirection, intMagnatude };
		bool bolResult = false;
		foreach ( TouchListener objListener in _listeners )
		{
			Type objType = objListener.go.GetType();
			MethodInfo method = objType.GetMethod("OnFlick");
			if ( method != null && bolResult == false )
			{
				object objResult = method.Invoke(objListener.go, arrParams);
				bolResult = (bool) objResult;
			}
		}
	}
	
	/**
	 * Calls back an OnZoom() method for all of the listeners.
	 *
	 * bolZoomIn - do we zoom in or out
	 */
	protected void OnZoom( bool bolZoomIn )
	{
		object[] arrParams = new object[] { bolZoomIn };
		bool bolResult = false;
		foreach ( TouchListener objListener in _listeners )
		{
			Type objType = objListener.go.GetType();
			MethodInfo method = objType.GetMethod("OnZoom");
			if ( method != null && bolResult == false )
			{
				object objResult = method.Invoke(objListener.go, arrParams);
				bolResult = (bool) objResult;
			}
		}
	}
	
	/**
	 * Calls back an OnRotate() method for all of the listeners.
	 *
	 * bolRight - are we moving to the right or to the left
	 */
	protected void OnRotate( bool bolRight )
	{
		object[] arrParams = new object[] { bolRight };
		bool bolResult = false;
		foreach ( TouchListener objListener in _listeners )
		{
			Type objType = objListener.go.GetType();
			MethodInfo method = objType.GetMethod("OnRotate");
			if ( method != null && bolResult == false )
			{
				object objResult = method.Invoke(objListener.go, arrParams);
				bolResult = (bool) objResult;
			}
		}
	}
	
	/**
	 * Calls back an OnDragStart() method for all of the listeners.
	 *
	 * vecPosition - Where we start the drag event
	 */
	protected void OnDragStart(Vector2 vecPosition)
	{
		object[] arrParams = new object[] { vecPosition };
		bool bolResult = false;
		foreach ( TouchListener objListener in _listeners )
		{
			Type objType = objListener.go.GetType();
			MethodInfo method = objType.GetMethod("OnDragStart");
			if ( method != null && bolResult == false )
			{
				object objResult = method.Invoke(objListener.go, arrParams);
				bolResult = (bool) objResult;
			}
		}
	}
	
	/**
	 * Calls back an OnDragEnd() method for all of the listeners.
	 *
	 * vecPosition - Where we drag ended
	 */
	protected void OnDragEnd(Vector2 vecPosition)
	{
		object[] arrParams = new object[] { vecPosition };
		bool bolResult = false;
		foreach ( TouchListener objListener in _listeners )
		{
			Type objType = objListener.go.GetType();
			MethodInfo method = objType.GetMethod("OnDragEnd");
			if ( method != null && bolResult == false )
			{
				object objResult = method.Invoke(objListener.go, arrParams);
				bolResult = (bool) objResult;
			}
		}
	}
	
	/**
	 * Calls back an OnDrag() method for all of the listeners.
	 *
	 * vecPosition - Where the drag event is currently placed
	 */
	protected void OnDrag(Vector2 vecPosition)
	{
		object[] arrParams = new object[] { vecPosition };
		bool bolResult = false;
		foreach ( TouchListener objListener in _listeners )
		{
			Type objType = objListener.go.GetType();
			MethodInfo method = objType.GetMethod("OnDrag");
			if ( method != null && bolResult == false )
			{
				object objResult = method.Invoke(objListener.go, arrParams);
				bolResult = (bool) objResult;
			}
		}
	}
	
	/**
	 * Calls back an OnGesture() method for all of the listeners.
	 *
	 * gesture - a string representing the gesture events and directions:
	 * 				1 is North
	 * 				2 is North West
	 * 				3 is West
	 * 				4 is South West
	 * 				5 is South
	 * 				6 is South East
	 * 				7 is East
	 * 				8 is North East
	 */
	protected void OnGesture(string gesture)
	{
		object[] arrParams = new object[] { gesture };
		bool bolResult = false;
		foreach ( TouchListener objListener in _listeners )
		{
			Type objType = objListener.go.GetType();
			MethodInfo method = objType.GetMethod("OnGesture");
			if ( method != null && bolResult == false )
			{
				object objResult = method.Invoke(objListener.go, arrParams);
				bolResult = (bool) objResult;
			}
		}
	}
}
