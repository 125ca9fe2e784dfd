/// <summary>
/// Integer codes 0 to 10 for the game stages, Idle through Collect.
/// </summary>
public enum State
{
	Idle = 0,
	Init = 1,
	Login = 2,
	WaitForBet = 3,
	Deal = 4,
	WaitForPlayer = 5,
	Draw = 6,
	Double = 7,
	DoubleSelect = 8,
	DoubleComplete = 9,
	Collect = 10,
}
