/// <summary>
/// Timer heap of the fight, ticked by ChessPlate every c_deltaTime seconds. Nothing in the game
/// schedules on it, so a tick has nothing to run.
/// </summary>
public class TimerHeap
{
	public static void Tick()
	{
	}
}
