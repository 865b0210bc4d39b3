using System;

public static class RowBreaker
{
	// Hits the `lines` rows centred on the grid.
	public static void Activate (Grid grid, bool affectNearby, int lines)
	{
		MapUtilities.HitArea (grid, (x, y) => 2 * Math.Abs (y) < lines, affectNearby);
	}
}
