/// <summary>
/// How a level is won. The values index the goal checks of Flow4Gameplay (0 to 5) and
/// FlowChallenge (0 to 7), so the order must not change.
/// </summary>
public enum EndType
{
	TapElement			= 0,
	ClumpingElement		= 1,
	TimeSurvive			= 2,
	ElementSurvival		= 3,
	ManaStore			= 4,
	Infinite			= 5,
	Combo				= 6,
	ManaSingleMove		= 7,
	// XmlParser and Line name the same goal this way.
	SingleMoveMana		= ManaSingleMove
}
