/*
 * A board cell that holds at most one tile, keeping the tile's grid link and parent in step, and
 * that applies damage and the yogurt spread. Damage empties the cell at once, while the tile's
 * shrink still plays.
 */
using System;
using UnityEngine;

public class Grid : MonoBehaviour
{
	// Row 0 is the top: BOTTOM is y + 1.
	public enum Direction { UNKNOWN, LEFT, RIGHT, TOP, BOTTOM }

	public GridData gridData;
	public int x, y;
	Tile tile;

	public Tile GetTile ()
	{
		return tile;
	}

	public void SetTile (Tile tile)
	{
		this.tile = tile;
		if (tile != null) {
			tile.grid = this;
			tile.transform.SetParent (transform);
		}
	}

	public bool CheckIsAdjacent (Grid grid)
	{
		// Orthogonal only: (2,3) and (3,3) are adjacent, (2,3) and (3,4) are not.
		return Math.Abs (x - grid.x) + Math.Abs (y - grid.y) == 1;
	}

	public void Damage (bool affectNearby)
	{
		if (tile != null && !tile.isOnClearingProcess) {
			Tile cleared = tile;
			cleared.isOnClearingProcess = true;
			cleared.grid = null;
			tile = null;
			LeanTween.scale (cleared.gameObject, Vector3.zero, 0.2f).setOnComplete (() => Destroy (cleared.gameObject));
		}
		if (affectNearby) {
			foreach (Grid grid in MapUtilities.GetNeighbours (this)) {
				Tile near = grid.GetTile ();
				// Nearby damage reaches only colourless, non-special, non-transforming tiles and
				// spreads no further.
				if (near != null && near.tileData.tileColor == TileData.TileColor.none && !near.isSpecialActivable && !near.isTransforming)
					grid.Damage (false);
			}
		}
	}

	public bool OnTurnEnded (ref float time, bool isFinishTurn)
	{
		// Only one yogurt spreads per turn; it takes the first plain neighbour in LEFT, RIGHT,
		// TOP, BOTTOM order.
		if (!isFinishTurn || Yogurt.convertedThisTurn || tile == null || tile.tileData.tileType != TileData.TileType.yogurt)
			return false;
		foreach (Grid grid in MapUtilities.GetNeighbours (this)) {
			Tile near = grid.GetTile ();
			if (near != null && near.tileData.tileType == TileData.TileType.match_object) {
				near.TransformInto (new TileData (TileData.TileType.yogurt));
				Yogurt.convertedThisTurn = true;
				time = Math.Max (time, Tile.transformTime);
				return true;
			}
		}
		return false;
	}
}
