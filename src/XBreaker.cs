using System;

public static class XBreaker
{
	// Hits both diagonals through the grid.
	public static void Activate (Grid grid)
	{
		MapUtilities.HitArea (grid, (x, y) => Math.Abs (x) == Math.Abs (y), true);
	}
}
