using System;

public static class ColumnBreaker
{
	// Hits the `lines` columns centred on the grid.
	public static void Activate (Grid grid, bool affectNearby, int lines)
	{
		MapUtilities.HitArea (grid, (x, y) => 2 * Math.Abs (x) < lines, affectNearby);
	}
}
