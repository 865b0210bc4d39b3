using System;

public static class XRainbow
{
	// Hits both diagonals, the row and the column through the grid.
	public static void Activate (Grid grid)
	{
		MapUtilities.HitArea (grid, (x, y) => Math.Abs (x) == Math.Abs (y) || x == 0 || y == 0, true);
	}
}
