using System;

public static class BombRainbow
{
	// Hits the 5x5 square around the grid.
	public static void Activate (Grid grid)
	{
		MapUtilities.HitArea (grid, (x, y) => Math.Max (Math.Abs (x), Math.Abs (y)) <= 2, true);
	}
}
