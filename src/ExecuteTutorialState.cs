/// <summary>
/// Shop tutorial at rest: the current step stays on screen (or nothing, between steps) until a tap
/// on the arrow or a shop button changes the state. It is also the first state, entered before any
/// step is chosen, and then hides the overlay.
/// </summary>
public sealed class ExecuteTutorialState : FSMState<ShoopTutorial>
{
	private static readonly ExecuteTutorialState _instance = new ExecuteTutorialState();
	
	private ExecuteTutorialState()
	{
	}
	
	public static ExecuteTutorialState Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public override void Enter(ShoopTutorial owner)
	{
		// No step yet: a zero-length fade out hides the overlay on the next Execute.
		if(owner.actualTutorial == ShoopTutorial.SHOOP_TUTORIAL.END_TUTORIAL)
		{
			owner._FadeOut(0);
		}
	}
	
	public override void Execute(ShoopTutorial owner)
	{
		owner.Faidinig();
		owner.ArrowFaidinig();
	}
	
	public override void Exit(ShoopTutorial owner)
	{
	}
}
