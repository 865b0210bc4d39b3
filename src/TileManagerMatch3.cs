using System.Collections.Generic;

public class TileManagerMatch3
{
	// Specials hit by an effect, fired by MapController.Cascade.
	public List<Tile> cascadingTiles = new List<Tile> ();
}
