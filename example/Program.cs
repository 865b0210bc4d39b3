// Does Unity's part for one level: creates the game, runs frames until the board has settled, and
// prints the board (one character a cell), the game state and the score.
using System;
using UnityEngine;

Contance.NUMBER_LEVEL = args.Length > 0 ? int.Parse (args [0]) : 0;
GamePlayController game = new GameObject ("Game").AddComponent<GamePlayController> ();
MapController map = game.mapController;
for (int frame = 0; frame < 6000; frame++) {
	Time.Step (1 / 60f);
	if (GameManager.gameState != GameManager.GameState.WAITING && !map.isProcessing && game.gameInterceptorCount == 0 && !game.dropFlag && !game.cascadeFlag)
		break;
}
foreach (Grid grid in map.gridList) {
	Tile tile = grid.GetTile ();
	if (grid.x == 0 && grid.y > 0)
		Console.WriteLine ();
	if (grid.gridData.gridType == GridData.GridType.NULL_GRID || tile == null)
		Console.Write (grid.gridData.gridType == GridData.GridType.NULL_GRID ? '.' : ' ');
	else if (tile.tileData.tileType == TileData.TileType.match_object)
		Console.Write ("bgopry" [(int)tile.tileData.tileColor]);
	else if (tile.tileData.tileType == TileData.TileType.coconut_1)
		Console.Write ("BGOPRY" [(int)tile.tileData.tileColor]);
	else
		Console.Write (" -|*x@m%XCc#" [(int)tile.tileData.tileType]);
}
Console.WriteLine ();
Console.WriteLine ("State: " + GameManager.gameState);
Console.WriteLine ("Score: " + map.countStar.score);
