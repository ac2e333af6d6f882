/// <summary>
/// Runs one FSMState at a time for its owner: Update runs the current state's Execute, OnGUI its
/// OnGUI, and ChangeState exits the current state before entering the next.
/// </summary>
public class FiniteStateMachine<T>
{
	private T _owner;
	private FSMState<T> _currentState = null;
	
	/// <summary>
	/// Sets the owner and enters the first state.
	/// </summary>
	public void Configure(T owner, FSMState<T> initialState)
	{
		_owner = owner;
		ChangeState(initialState);
	}
	
	/// <summary>
	/// The new state is current before its Enter runs, so an Enter that changes state again wins.
	/// </summary>
	public void ChangeState(FSMState<T> newState)
	{
		if(_currentState != null)
		{
			_currentState.Exit(_owner);
		}
		
		_currentState = newState;
		_currentState.Enter(_owner);
	}
	
	public FSMState<T> GetCurrentState()
	{
		return _currentState;
	}
	
	public void Update()
	{
		_currentState.Execute(_owner);
	}
	
	public void OnGUI()
	{
		_currentState.OnGUI(_owner);
	}
}
