/// <summary>
/// Kinds of processing passed to ProcessInput; only CASCADE is defined.
/// </summary>
public class GameEnum
{
	public enum ProcessType { CASCADE }
}
