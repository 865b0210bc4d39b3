// A yogurt spreads to one plain neighbour a turn (Grid.OnTurnEnded).
public class Yogurt
{
	public static bool convertedThisTurn;
}
