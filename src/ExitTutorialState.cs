/// <summary>
/// Shop tutorial step done: fades the dimming and the arrow out so taps reach the shop again, then
/// rests in ExecuteTutorialState until the next step is set.
/// </summary>
public sealed class ExitTutorialState : FSMState<ShoopTutorial>
{
	private static readonly ExitTutorialState _instance = new ExitTutorialState();
	
	private const float FADE_TIME = 0.3f;
	
	private ExitTutorialState()
	{
	}
	
	public static ExitTutorialState Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public override void Enter(ShoopTutorial owner)
	{
		owner._FadeOut(FADE_TIME);
		owner._ARROWFadeOut(FADE_TIME);
	}
	
	public override void Execute(ShoopTutorial owner)
	{
		owner.Faidinig();
		owner.ArrowFaidinig();
		
		if(ShoopTutorial.GetAlpha() == -1)
		{
			owner.ChangeState(ExecuteTutorialState.Instance);
		}
	}
	
	public override void Exit(ShoopTutorial owner)
	{
	}
}
