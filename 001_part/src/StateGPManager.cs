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
	
	public static bool CanUseBoost
	{
		get { return _canUseBoost; }
		set { _canUseBoost = value; }
	}
	
	/// <summary>
	/// SetCanDrawn(false) follows a tap that has been used, so that tap draws nothing more;
	/// drawing is allowed again once the pointer is lifted.
	/// </summary>
	public static bool CanDrawn()
	{
		if(!_canDrawn && !Input.GetMouseButton(0))
		{
			_canDrawn = true;
		}
		return _canDrawn;
	}
	
	public static void SetCanDrawn(bool value)
	{
		_canDrawn = value;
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
