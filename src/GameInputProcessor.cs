/*
 * Resolves matches among the given grids by splitting the matched ones into groups of touching,
 * same-coloured cells. In each group a coconut takes the upgrade if present, otherwise the grid
 * with the most match directions, ties going to the longer line. UpgradeTile gets that grid's
 * figures and the group, and then the group's tiles are executed.
 */
using System;
using System.Collections.Generic;

public class GameInputProcessor : IGameInputProcessor
{
	public MapController mapController;

	public GameInputProcessor (MapController mapController)
	{
		this.mapController = mapController;
	}

	public bool ProcessInput (List<Grid> grids, GameEnum.ProcessType processType)
	{
		// Only settled tiles count, and a 2x2 square counts as a match here.
		List<Grid> matched = grids.FindAll (grid => grid.GetTile () != null && !grid.GetTile ().isMoving && MapUtilities.IsMatched (grid, true));
		bool processed = matched.Count > 0;
		while (matched.Count > 0) {
			// Matched grids of one colour that touch form a group.
			List<Grid> group = new List<Grid> { matched [0] };
			matched.RemoveAt (0);
			// group grows while it is walked, so each newly joined grid is searched from as well,
			// a flood fill.
			for (int i = 0; i < group.Count; i++) {
				List<Grid> joined = matched.FindAll (grid => grid.CheckIsAdjacent (group [i]) && MapUtilities.SameColor (grid, group [i]));
				group.AddRange (joined);
				matched.RemoveAll (joined.Contains);
			}
			ProcessGroup (group);
		}
		return processed;
	}

	// On both a row and a column line: the number of sides on which the match goes on.
	static int DirCount (Grid grid)
	{
		// A grid on one line counts as 1; on both, its same-coloured neighbours are counted: 2 at
		// an L corner, 3 where a T's bars meet, 4 at a cross centre.
		if (MapUtilities.Line (grid, true) < 3 || MapUtilities.Line (grid, false) < 3)
			return 1;
		return MapUtilities.GetNeighbours (grid).FindAll (near => MapUtilities.SameColor (grid, near)).Count;
	}

	static int LongestLine (Grid grid)
	{
		return Math.Max (MapUtilities.Line (grid, true), MapUtilities.Line (grid, false));
	}

	void ProcessGroup (List<Grid> group)
	{
		Grid upgradeGrid = group.Find (grid => grid.GetTile ().tileData.tileType == TileData.TileType.coconut_1);
		if (upgradeGrid == null) {
			upgradeGrid = group [0];
			foreach (Grid grid in group)
				if (DirCount (grid) > DirCount (upgradeGrid) || DirCount (grid) == DirCount (upgradeGrid) && LongestLine (grid) > LongestLine (upgradeGrid))
					upgradeGrid = grid;
		}
		Grid.Direction matchDirection = MapUtilities.Line (upgradeGrid, true) >= 3 ? Grid.Direction.RIGHT : Grid.Direction.BOTTOM;
		mapController.UpgradeTile (upgradeGrid.GetTile (), LongestLine (upgradeGrid), DirCount (upgradeGrid), Grid.Direction.UNKNOWN,
			matchDirection, group, group.Exists (MapUtilities.InSquare));
		foreach (Grid grid in group) {
			Tile tile = grid.GetTile ();
			if (tile != null && !tile.isTransforming)
				mapController.ExecuteTile (tile, grid);
		}
	}
}
