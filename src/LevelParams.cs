/// <summary>
/// One step of a level's timeline: from startTime (seconds into the level) on, elements spawn every
/// createObjectSpeed seconds, fall at elementMoveSpeed and have the size elementSize.
/// </summary>
public struct LevelParams
{
	public float startTime;
	public float createObjectSpeed;
	public float elementMoveSpeed;
	public float elementSize;
}
