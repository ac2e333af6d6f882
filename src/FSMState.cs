/// <summary>
/// One state of a FiniteStateMachine. The states are singletons shared by every owner, so the owner
/// is passed in on each call instead of being kept by the state.
/// </summary>
public abstract class FSMState<T>
{
	public abstract void Enter(T owner);
	
	public abstract void Execute(T owner);
	
	public abstract void Exit(T owner);
	
	/// <summary>
	/// Only the states that draw GUI override this.
	/// </summary>
	public virtual void OnGUI(T owner)
	{
	}
}
