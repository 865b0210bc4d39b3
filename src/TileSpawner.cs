/*
 * Creates tiles and moves them to fill the board. ShrinkTiles drops existing tiles toward
 * direction, straight or diagonally past tiles that cannot fall, and SpawnTiles adds random tiles
 * at cells nothing can reach; both return their longest fall, at fallTime a cell. ResetBoard
 * shuffles tiles until a move exists. Cell links change at once and only the motion is animated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TileSpawner : MonoBehaviour
{
	const float fallTime = 0.1f;

	// Indexed by TileData.TileColor.
	public Sprite[] matchObjectSprite = Blank (), bombBreakerSprite = Blank (), columnBreakerSprite = Blank (), rowBreakerSprite = Blank ();
	public List<int> indexList = new List<int> { 0, 1, 2, 3, 4, 5 };

	static Sprite[] Blank ()
	{
		return new Sprite[] { new Sprite (), new Sprite (), new Sprite (), new Sprite (), new Sprite (), new Sprite () };
	}

	static Grid.Direction Opposite (Grid.Direction direction)
	{
		// Pairs LEFT with RIGHT and TOP with BOTTOM: LEFT (1) is odd and gives 2, BOTTOM (4) is
		// even and gives 3.
		return direction + ((int)direction % 2 == 1 ? 1 : -1);
	}

	public TileData.TileColor RandomColor ()
	{
		// indexList holds the drawable colour indices, all six by default.
		return (TileData.TileColor)indexList [UnityEngine.Random.Range (0, indexList.Count)];
	}

	public Tile SpawnTile (Grid grid, TileData tileData)
	{
		Tile tile = new GameObject ("Tile").AddComponent<Tile> ();
		tile.tileData = tileData;
		if (tileData.tileType == TileData.TileType.match_object)
			tile.SetMainRender (matchObjectSprite [(int)tileData.tileColor]);
		tile.transform.position = grid.transform.position;
		grid.SetTile (tile);
		return tile;
	}

	public void ShowStarsEffect (Tile tile)
	{
		tile.Pulse (0.2f);
	}

	float Move (Tile tile, Grid grid, float time)
	{
		// The old cell is emptied first, so the tile is never held by two cells.
		if (tile.grid != null)
			tile.grid.SetTile (null);
		grid.SetTile (tile);
		tile.isMoving = true;
		LeanTween.move (tile.gameObject, grid.transform.position, time).setOnComplete (() => tile.isMoving = false);
		return time;
	}

	// The first tile met from the grid toward direction, past empty and null grids.
	static Tile FirstTile (Grid grid, Grid.Direction direction)
	{
		for (Grid next = MapUtilities.GetNeighbour (grid, direction); next != null; next = MapUtilities.GetNeighbour (next, direction))
			if (next.GetTile () != null)
				return next.GetTile ();
		return null;
	}

	public float ShrinkTiles (Grid.Direction direction, bool diagonal)
	{
		Grid.Direction up = Opposite (direction);
		IEnumerable<Grid> grids = MapUtilities.mapController.gridList.FindAll (grid => grid.gridData.gridType != GridData.GridType.NULL_GRID)
			.OrderBy (grid => MapUtilities.Steps (grid, direction));
		float time = 0;
		foreach (Grid grid in grids) {
			Tile tile = grid.GetTile () == null ? FirstTile (grid, up) : null;
			// Straight, a droppable tile falls; diagonally, only under a tile that cannot fall.
			if (tile == null || tile.isDroppable == diagonal)
				continue;
			if (diagonal) {
				Grid above = MapUtilities.GetNeighbour (grid, up);
				// For vertical falls the sources are left then right of the cell up; for sideways
				// falls, above then below it.
				Grid.Direction side = up >= Grid.Direction.TOP ? Grid.Direction.LEFT : Grid.Direction.TOP;
				tile = null;
				foreach (Grid source in new[] { MapUtilities.GetNeighbour (above, side), MapUtilities.GetNeighbour (above, Opposite (side)) })
					if (tile == null && source != null && source.GetTile () != null && source.GetTile ().isDroppable)
						tile = source.GetTile ();
				if (tile == null)
					continue;
			}
			// Time is by distance: a tile three cells up takes 0.3 s, a diagonal one 0.2 s.
			time = Math.Max (time, Move (tile, grid, fallTime * (Math.Abs (tile.grid.x - grid.x) + Math.Abs (tile.grid.y - grid.y))));
		}
		return time;
	}

	public float SpawnTiles (Grid.Direction direction)
	{
		Grid.Direction up = Opposite (direction);
		Vector3 offset = MapUtilities.Offset (up);
		float time = 0;
		foreach (Grid grid in MapUtilities.mapController.gridList.FindAll (grid => grid.gridData.gridType != GridData.GridType.NULL_GRID
			&& grid.GetTile () == null && FirstTile (grid, up) == null)) {
			int steps = MapUtilities.Steps (grid, up) + 1;
			Tile tile = SpawnTile (grid, new TileData (TileData.TileType.match_object, RandomColor ()));
			// Each new tile starts Steps + 1 cells up from its cell, one beyond the edge: with 2
			// cells above, 3 cells up, falling 0.3 s. The y offset flips because cells sit at (x,
			// -y).
			tile.transform.position = grid.transform.position + new Vector3 (offset.x, -offset.y, 0) * steps;
			time = Math.Max (time, Move (tile, grid, fallTime * steps));
		}
		return time;
	}

	// Shuffles the tiles among the grids, data at once, until the board has a move.
	public void ResetBoard (List<Grid> grids)
	{
		List<Tile> tiles = grids.ConvertAll (grid => grid.GetTile ());
		// After 100 shuffles it stops, keeping the last arrangement.
		for (int tries = 0; tries < 100; tries++) {
			// A Fisher–Yates shuffle; empty cells take part as null.
			for (int i = tiles.Count - 1; i > 0; i--) {
				int j = UnityEngine.Random.Range (0, i + 1);
				(tiles [i], tiles [j]) = (tiles [j], tiles [i]);
			}
			for (int i = 0; i < grids.Count; i++)
				grids [i].SetTile (tiles [i]);
			if (MapUtilities.mapController.mapConditionChecker.CheckAvailableMove ())
				return;
		}
	}
}
