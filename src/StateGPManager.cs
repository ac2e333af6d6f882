using UnityEngine;

/// <summary>
/// The gameplay input gates: may the player draw, has a line started on an element, and is no
/// power-up running (one at a time).
/// </summary>
public class StateGPManager
{
	private static bool _canDrawn = true;
	private static bool _startCanDrawn = false;
	private static bool _canUseBoost = true;
	private static float _closedAt;
	
	public static bool CanUseBoost
	{
		get { return _canUseBoost; }
		set { _canUseBoost = value; }
	}
	
	/// <summary>
	/// SetCanDrawn(false) follows a tap that has been used, so that tap draws nothing more;
	/// drawing is allowed again once the pointer is lifted (a new press in a later frame shows it was).
	/// </summary>
	public static bool CanDrawn()
	{
		if(!_canDrawn && (!Input.GetMouseButton(0) || (Input.GetMouseButtonDown(0) && Time.realtimeSinceStartup > _closedAt)))
		{
			_canDrawn = true;
		}
		return _canDrawn;
	}
	
	public static void SetCanDrawn(bool value)
	{
		_canDrawn = value;
		_closedAt = Time.realtimeSinceStartup;
	}
	
	public static bool StartCanDrawn()
	{
		return _startCanDrawn;
	}
	
	public static void SetStartCanDrawn(bool value)
	{
		_startCanDrawn = value;
	}
}
