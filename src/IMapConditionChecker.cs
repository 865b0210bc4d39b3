/// <summary>
/// Contract for asking whether the board still has a possible move.
/// </summary>
public interface IMapConditionChecker
{
	bool CheckAvailableMove ();
}
