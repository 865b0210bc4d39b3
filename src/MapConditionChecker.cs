/// <summary>
/// Answers whether any swap makes a match, 2x2 squares counting when match2x2 is set; the first
/// success in grid list order, right neighbour before bottom, is stored as the hint through
/// SetHelpGrid.
/// </summary>
public class MapConditionChecker : IMapConditionChecker
{
	public MapController mapController;
	public bool match2x2;

	public MapConditionChecker (MapController mapController, bool match2x2)
	{
		this.mapController = mapController;
		this.match2x2 = match2x2;
	}

	// Tries each swap of two adjacent swappable tiles on the data, and swaps back.
	public bool CheckAvailableMove ()
	{
		foreach (Grid grid in mapController.gridList) {
			foreach (Grid swapGrid in new[] { MapUtilities.GetNeighbour (grid, Grid.Direction.RIGHT), MapUtilities.GetNeighbour (grid, Grid.Direction.BOTTOM) }) {
				Tile tile = grid.GetTile (), swapTile = swapGrid?.GetTile ();
				if (tile == null || swapTile == null || !tile.isSwappable || !swapTile.isSwappable)
					continue;
				// Swapping only tileData moves no object, so the board looks unchanged.
				Swap (tile, swapTile);
				bool found = MapUtilities.IsMatched (grid, match2x2) || MapUtilities.IsMatched (swapGrid, match2x2);
				Swap (tile, swapTile);
				if (found) {
					mapController.SetHelpGrid (grid, swapGrid);
					return true;
				}
			}
		}
		return false;
	}

	static void Swap (Tile tile, Tile swapTile)
	{
		(tile.tileData, swapTile.tileData) = (swapTile.tileData, tile.tileData);
	}
}
