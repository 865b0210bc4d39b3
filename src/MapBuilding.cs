/*
 * Builds the board from level text through the map's spawners, adding every cell to gridList,
 * coloured cells to listColorGrid and '>' cells to the belt in reading order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapBuilding : MonoBehaviour
{
	public List<Grid> listColorGrid = new List<Grid> ();

	// Reads a level: the header "<targetScore> <bossBlockers>", then a line a row, two characters a cell.
	public void BuildMap (string[] rows)
	{
		GamePlayController game = GamePlayController.gamePlayController;
		MapController map = game.mapController;
		string[] header = rows [0].Split (' ');
		game.targetScore = int.Parse (header [0]);
		game.bossBlockers = int.Parse (header [1]);
		for (int y = 1; y < rows.Length; y++) {
			// The padding keeps an odd-length row's last cell: "BbG" gives B holding b and G
			// holding nothing, where without it G would be lost.
			string row = rows [y] + " ";
			for (int x = 0; 2 * x + 1 < row.Length; x++) {
				char gridChar = row [2 * x], tileChar = row [2 * x + 1];
				GridData gridData = new GridData ();
				// For the tile character, lowercase letters make a plain tile, uppercase a
				// coconut, '#' yogurt and '?' a plain tile of random colour; any other character
				// leaves the cell empty.
				int gridColor = "BGOPRY".IndexOf (gridChar), color = "bgopry".IndexOf (tileChar), coconut = "BGOPRY".IndexOf (tileChar);
				if (gridChar == '.')
					gridData.gridType = GridData.GridType.NULL_GRID;
				if (gridColor >= 0)
					gridData.gridColorType = (GridData.GridColorType)gridColor;
				Grid grid = map.gridSpawner.SpawnGrid (x, y - 1, gridData);
				map.gridList.Add (grid);
				if (gridColor >= 0)
					listColorGrid.Add (grid);
				if (gridChar == '>')
					map.conveyorBeltController.conveyorGrids.Add (grid);
				if (tileChar == '?')
					color = (int)map.tileSpawner.RandomColor ();
				if (color >= 0)
					map.tileSpawner.SpawnTile (grid, new TileData (TileData.TileType.match_object, (TileData.TileColor)color));
				if (coconut >= 0)
					map.tileSpawner.SpawnTile (grid, new TileData (TileData.TileType.coconut_1, (TileData.TileColor)coconut));
				if (tileChar == '#')
					map.tileSpawner.SpawnTile (grid, new TileData (TileData.TileType.yogurt));
			}
		}
	}
}
