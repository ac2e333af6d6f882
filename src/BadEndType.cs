/// <summary>
/// How a challenge is lost. The values index FlowChallenge's failure checks: Normal by destroyed
/// elements, TimeLimit by time and MoveLimit by moves.
/// </summary>
public enum BadEndType
{
	Normal		= 0,
	TimeLimit	= 1,
	MoveLimit	= 2
}
