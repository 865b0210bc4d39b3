/*
 * Board queries shared by the game: cells by coordinates, neighbours, single-colour runs, line and
 * square matches, and the area hits of special tiles. It reaches the board through
 * GamePlayController.gamePlayController, so it needs that controller's Awake to have run; each
 * lookup scans the whole grid list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MapUtilities
{
	public static MapController mapController => GamePlayController.gamePlayController.mapController;

	public static Tile GetRandomTileFromList (List<Grid> grids, TileData.TileColor color, List<Grid> exceptList, bool onlyMatchObject)
	{
		// exceptList may be null; with no tile of that colour the result is null.
		List<Grid> found = grids.FindAll (grid => grid.GetTile () != null && grid.GetTile ().tileData.tileColor == color
			&& (exceptList == null || !exceptList.Contains (grid))
			&& (!onlyMatchObject || grid.GetTile ().tileData.tileType == TileData.TileType.match_object));
		return found.Count > 0 ? found [UnityEngine.Random.Range (0, found.Count)].GetTile () : null;
	}

	public static Grid GetGrid (int x, int y)
	{
		// Null off the board; '.' cells are still in the list and are found.
		return mapController.gridList.Find (grid => grid.x == x && grid.y == y);
	}

	// One step toward direction, in grid coordinates (y grows downward).
	public static Vector3 Offset (Grid.Direction direction)
	{
		return new Vector3 (direction == Grid.Direction.LEFT ? -1 : direction == Grid.Direction.RIGHT ? 1 : 0,
			direction == Grid.Direction.TOP ? -1 : direction == Grid.Direction.BOTTOM ? 1 : 0, 0);
	}

	public static Grid GetNeighbour (Grid grid, Grid.Direction direction)
	{
		Vector3 offset = Offset (direction);
		// A null grid gives null, so chained calls past the edge stay null.
		return grid == null ? null : GetGrid (grid.x + (int)offset.x, grid.y + (int)offset.y);
	}

	public static List<Grid> GetNeighbours (Grid grid)
	{
		List<Grid> neighbours = new List<Grid> ();
		// LEFT, RIGHT, TOP, BOTTOM in enum order; missing cells are left out, so a corner gives
		// two.
		for (Grid.Direction direction = Grid.Direction.LEFT; direction <= Grid.Direction.BOTTOM; direction++) {
			Grid neighbour = GetNeighbour (grid, direction);
			if (neighbour != null)
				neighbours.Add (neighbour);
		}
		return neighbours;
	}

	// How many grids lie beyond this one toward direction.
	public static int Steps (Grid grid, Grid.Direction direction)
	{
		// In a full row five wide, the first cell has 4 steps to the RIGHT.
		int steps = 0;
		for (Grid next = GetNeighbour (grid, direction); next != null; next = GetNeighbour (next, direction))
			steps++;
		return steps;
	}

	public static bool SameColor (Grid grid, Grid other)
	{
		Tile tile = grid.GetTile (), otherTile = other?.GetTile ();
		// Colourless tiles never match, not even each other; an empty or missing other gives
		// false.
		return tile != null && otherTile != null && tile.tileData.tileColor != TileData.TileColor.none && tile.tileData.tileColor == otherTile.tileData.tileColor;
	}

	// The run of the grid's colour toward direction, the grid itself left out.
	public static int CountColor (Grid grid, Grid.Direction direction)
	{
		int count = 0;
		for (Grid next = GetNeighbour (grid, direction); SameColor (grid, next); next = GetNeighbour (next, direction))
			count++;
		return count;
	}

	public static int Line (Grid grid, bool row)
	{
		// Counts the grid itself: two of its colour to the left and one to the right give 4.
		return row ? CountColor (grid, Grid.Direction.LEFT) + CountColor (grid, Grid.Direction.RIGHT) + 1
			: CountColor (grid, Grid.Direction.TOP) + CountColor (grid, Grid.Direction.BOTTOM) + 1;
	}

	public static bool InSquare (Grid grid)
	{
		// The four 2x2 squares having the grid as a corner.
		foreach (Grid.Direction side in new[] { Grid.Direction.LEFT, Grid.Direction.RIGHT })
			foreach (Grid.Direction vertical in new[] { Grid.Direction.TOP, Grid.Direction.BOTTOM })
				if (SameColor (grid, GetNeighbour (grid, side)) && SameColor (grid, GetNeighbour (grid, vertical))
					&& SameColor (grid, GetNeighbour (GetNeighbour (grid, side), vertical)))
					return true;
		return false;
	}

	public static bool IsMatched (Grid grid, bool match2x2)
	{
		return Line (grid, true) >= 3 || Line (grid, false) >= 3 || match2x2 && InSquare (grid);
	}

	// Hits every grid in the area around center: a special there is queued for Cascade to fire,
	// anything else is damaged.
	public static void HitArea (Grid center, Func<int, int, bool> area, bool affectNearby)
	{
		foreach (Grid grid in mapController.gridList) {
			// area gets the offset from center, e.g. (1, -1) for the cell right of and above it;
			// '.' cells are never hit.
			if (grid.gridData.gridType == GridData.GridType.NULL_GRID || !area (grid.x - center.x, grid.y - center.y))
				continue;
			Tile tile = grid.GetTile ();
			if (tile != null && tile.isSpecialActivable) {
				// A special is queued once however many hits reach it.
				if (!mapController.tileManager.cascadingTiles.Contains (tile))
					mapController.tileManager.cascadingTiles.Add (tile);
			} else {
				grid.Damage (affectNearby);
			}
		}
	}
}
