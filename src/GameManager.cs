/// <summary>
/// Global mode and state: Start sets WAITING and CheckStateGame sets WIN.
/// </summary>
public class GameManager
{
	public enum GameMode { MOVE, TIME }
	public enum GameState { WAITING, PLAYING, WIN }

	public static GameMode gameMode;
	public static GameState gameState;
}
