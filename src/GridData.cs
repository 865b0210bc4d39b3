/// <summary>
/// Cell type and colour; both default to their first values, NORMAL_GRID and BLUE_GRID.
/// </summary>
public class GridData
{
	public enum GridType { NORMAL_GRID, NULL_GRID }
	public enum GridColorType { BLUE_GRID, GREEN_GRID, ORANGE_GRID, PURPLE_GRID, RED_GRID, YELLOW_GRID }

	public GridType gridType;
	public GridColorType gridColorType;
}
