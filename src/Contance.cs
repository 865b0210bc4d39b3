/// <summary>
/// Holds the level number whose file GamePlayController.Start loads.
/// </summary>
public class Contance
{
	public static int NUMBER_LEVEL;
}
