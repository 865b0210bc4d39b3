public class TileData
{
	public enum TileType { match_object, row_breaker, column_breaker, bomb_breaker, x_breaker, rainbow, magnet, bomb_rainbow, x_rainbow, coconut_1, coconut_2, yogurt }
	// This order is the sprite arrays' and the grid colours' order; tiles of colour none never match.
	public enum TileColor { blue, green, orange, purple, red, yellow, none }

	public TileType tileType;
	public TileColor tileColor;

	public TileData (TileType tileType, TileColor tileColor = TileColor.none)
	{
		this.tileType = tileType;
		this.tileColor = tileColor;
	}
}
