/// <summary>
/// Shop tutorial step shown: dims the shop and fades the arrow in, then hands over to
/// ExecuteTutorialState once the dimming has finished.
/// </summary>
public sealed class EnterTutorialState : FSMState<ShoopTutorial>
{
	private static readonly EnterTutorialState _instance = new EnterTutorialState();
	
	private const float FADE_TIME = 0.5f;
	
	private EnterTutorialState()
	{
	}
	
	public static EnterTutorialState Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public override void Enter(ShoopTutorial owner)
	{
		owner._FadeIn(FADE_TIME);
		owner._ARROWFadeIn(FADE_TIME);
	}
	
	public override void Execute(ShoopTutorial owner)
	{
		owner.Faidinig();
		owner.ArrowFaidinig();
		
		// GetAlpha gives -1 once no fade is running.
		if(ShoopTutorial.GetAlpha() == -1)
		{
			owner.ChangeState(ExecuteTutorialState.Instance);
		}
	}
	
	public override void Exit(ShoopTutorial owner)
	{
	}
}
