/// <summary>
/// Merges two swapped tiles: a rainbow upgrades a bomb or x breaker partner, then a processing
/// phase starts and both tiles fire at the second tile's grid.
/// </summary>
public static class CombineBooster
{
	public static void Active (MapController mapController, Tile tile1, Tile tile2)
	{
		Tile rainbow = tile1.tileData.tileType == TileData.TileType.rainbow ? tile1 : tile2.tileData.tileType == TileData.TileType.rainbow ? tile2 : null;
		// When both are rainbows, rainbow is tile1 and other is tile2, so neither upgrade applies.
		Tile other = rainbow == tile1 ? tile2 : tile1;
		if (rainbow != null && other.tileData.tileType == TileData.TileType.bomb_breaker)
			other.TransformInto (new TileData (TileData.TileType.bomb_rainbow, other.tileData.tileColor));
		else if (rainbow != null && other.tileData.tileType == TileData.TileType.x_breaker)
			other.TransformInto (new TileData (TileData.TileType.x_rainbow, other.tileData.tileColor));
		mapController.StartProcessingPhase ();
		mapController.ExecuteTile (tile1, tile2.grid);
		mapController.ExecuteTile (tile2, tile2.grid);
	}
}
