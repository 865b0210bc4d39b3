using System;

public static class BombBreaker
{
	// Hits the 3x3 square around the grid.
	public static void Activate (Grid grid)
	{
		MapUtilities.HitArea (grid, (x, y) => Math.Max (Math.Abs (x), Math.Abs (y)) <= 1, true);
	}
}
