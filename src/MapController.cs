/*
 * Runs one match-3 board through its turn cycle: the intro animation, hint wiggles, turning
 * matches into special tiles, clearing tiles, end-of-turn effects, cascades, drops and the
 * reshuffle when no move is left. GoPlay ends by setting isProcessing, and StartProcessingPhase
 * sets it and arms canRunFinishTurn for a new turn. FinishProcessingPhase uses that flag to choose
 * between running end-of-turn effects and closing the turn. ExecuteTile and Cascade clear tiles
 * and record the damaged grids in emptyGrids. Drop and Spawn hand refilling to the tile spawner
 * and return how long it takes, and progress goes back to GamePlayController through its dropFlag,
 * cascadeFlag and execution delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class MapController : MonoBehaviour
{
	public List<Grid> gridList;
	public GridSpawner gridSpawner;
	public TileSpawner tileSpawner;
	public ConveyorBeltController conveyorBeltController;
	/// <summary>
	/// Two separate move checkers: the turn goes to a reshuffle only when both report that no move
	/// is available.
	/// </summary>
	public IMapConditionChecker mapConditionChecker, mapConditionCheckerMatch2x2;
	public TileManagerMatch3 tileManager;

	public IGameInputProcessor gameInputProcessor;
	public IGameInputControl gameInputControl;
	public TouchInputHandler touchInputHandler;

	/// <summary>
	/// isProcessing is true while the board resolves a move; FinishProcessingPhase clears it once a
	/// turn closes.
	/// </summary>
	public bool isSwapping    = false;
	public bool isProcessing  = false;
	/// <summary>
	/// Set only when a new turn starts from idle, and cleared by the first FinishProcessingPhase
	/// that runs the end-of-turn effects, so those effects run at most once per turn.
	/// </summary>
	public bool canRunFinishTurn;

	/// <summary>
	/// Cleared by FinishProcessingPhase when a turn closes.
	/// </summary>
	public List<Grid> processingGrids;
	/// <summary>
	/// Grids that ExecuteTile has damaged, each listed once.
	/// </summary>
	public List<Grid> emptyGrids;

	public Tile helpTile1;
	public Tile helpTile2;
	/// <summary>
	/// Ids of the looping hint tweens; 0 means no tween is running, which HideHelp checks before
	/// cancelling.
	/// </summary>
	private int helpTile1ID;
	private int helpTile2ID;
	private Vector3 moveForwardTileHelp1 = new Vector3 ();
	private Vector3 moveForwardTileHelp2 = new Vector3 ();

	public int dimCounter;
	public GameObject blur;

	public NoMoreMoveBottle noMoreMoveBottle;
	public Button pauseBT;
	public CountStarLevel countStar;
	public Button bt1;
	public Button bt3;
	/// <summary>
	/// Counts every FinishProcessingPhase call and is never reset here; the no-move check for level
	/// 4 compares against it.
	/// </summary>
	int finishPhaseCount;

	public MapBuilding mapBuilding;
	public GamePlayController gamePlayController;
	/// <summary>
	/// Shrinks every plain tile (hit, swappable and droppable) to zero scale, then after 0.5 s in
	/// TIME mode or about 1/6 s otherwise grows them back with two spins. The board slides to x=0
	/// and bounces, and only after that does play begin.
	/// </summary>
	public void GoPlay ()
	{
		for (int i = 0; i < gridList.Count; i++) {
			Grid grid = gridList [i];
			if (grid != null && grid.gridData.gridType != GridData.GridType.NULL_GRID) {
				Tile tile = grid.GetTile ();
				if (tile != null && tile.isHit == true && tile.isSwappable == true && tile.isDroppable == true) {
					tile.transform.localScale = Vector3.zero;
				}
			}
		}
		float timeDelay = 0;
		if (GameManager.gameMode == GameManager.GameMode.TIME) {
			timeDelay = 0.5f;
		} else {
			timeDelay = 0.16666667f;
		}
		// Everything after the pause runs inside nested tween callbacks, so the game state becomes
		// PLAYING only after the slide and bounce end.
		LeanTween.delayedCall (timeDelay, () => {
			for (int i = 0; i < gridList.Count; i++) {
				Grid grid = gridList [i];
				if (grid != null && grid.gridData.gridType != GridData.GridType.NULL_GRID) {
					Tile tile = grid.GetTile ();
					if (tile != null && tile.isHit == true && tile.isSwappable == true && tile.isDroppable == true) {
						LeanTween.scale (tile.gameObject, Vector3.one, 0.5f);
						LeanTween.rotateAround (tile.gameObject, Vector3.back, 360, 0.45f).setRepeat (2);
					}
				}
			}
			// Outside scene 3 moveback equals the slide target, so the ping-pong takes its time
			// but shows no movement.
			Vector3 moveback = new Vector3 (0, transform.position.y, transform.position.z);
			// Only in scene build index 3 does the board bounce toward x=0.3.
			if (SceneManager.GetActiveScene().buildIndex == 3) {
				moveback = new Vector3 (0.3f, transform.position.y, transform.position.z);
			}
			LeanTween.move (gameObject, new Vector3 (0, transform.position.y, transform.position.z), 0.5f).setOnComplete (() => {
				// Ping-pong with two repeats bounces between the slide target and moveback before
				// the final callback runs.
				LeanTween.move (gameObject, moveback, 0.2f).setLoopPingPong ().setRepeat (2).setOnComplete (() => {
					pauseBT.interactable = true;
					// Play only begins here: input, drops and processing are released together
					// once the animations finish.
					GameManager.gameState = GameManager.GameState.PLAYING;
					GamePlayController.gamePlayController.dropFlag = true;
					if (Contance.NUMBER_LEVEL == 0) {
						bt1.interactable = true;
					}
					if (Contance.NUMBER_LEVEL == 0) {
						bt3.interactable = true;
					}
					isProcessing = true;
				});
			});
		});
	}

	/// <summary>
	/// Stores the tiles of a hinted swap; ShowHelp needs both set, and each must still have a grid.
	/// </summary>
	public void SetHelpGrid (Grid grid,Grid swapGrid)
	{
		helpTile1 = grid.GetTile();
		helpTile2 = swapGrid.GetTile();
	}

	public void ShowGridSelector (Grid grid)
	{
	}

	public void HideGridSelector ()
	{
	}

	/// <summary>
	/// Moves each hinted tile a tenth of the way toward the other and loops forever. With p1=(0,0)
	/// and p2=(1,0), tile 1 swings to (0.1,0) and tile 2 to (0.9,0).
	/// </summary>
	public void ShowHelp ()
	{
		if (helpTile1 != null && helpTile1.grid != null &&
		    helpTile2 != null && helpTile2.grid != null) {
			moveForwardTileHelp1 = (9*helpTile1.transform.position+helpTile2.transform.position)/10f;
			moveForwardTileHelp2 = (1*helpTile1.transform.position+9*helpTile2.transform.position)/10f;
			// setRepeat(-1) never ends, so the id is kept; only HideHelp stops the tween.
			helpTile1ID = LeanTween.move (helpTile1.gameObject, moveForwardTileHelp1, 0.4f).setLoopPingPong().setRepeat(-1).id;
			helpTile2ID = LeanTween.move (helpTile2.gameObject, moveForwardTileHelp2, 0.4f).setLoopPingPong().setRepeat(-1).id;

		}
	}

	/// <summary>
	/// Cancels the hint tweens and puts each tile back at localPosition zero, which places it at
	/// its parent's origin. Both fields are then nulled, so a second call does nothing.
	/// </summary>
	public void HideHelp ()
	{
		if (helpTile1 != null) {
			if (helpTile1ID != 0) {
				LeanTween.cancel(helpTile1.gameObject, helpTile1ID);
				helpTile1ID = 0;
			}
			helpTile1.transform.localPosition = Vector3.zero;
			helpTile1 = null;
		}

		if (helpTile2 != null) {
			if (helpTile2ID != 0) {
				LeanTween.cancel(helpTile2.gameObject, helpTile2ID);
				helpTile2ID = 0;
			}
			helpTile2.transform.localPosition = Vector3.zero;
			helpTile2 = null;
		}
	}

	/// <summary>
	/// Decides what a matched tile becomes. For match_object tiles: a 2x2 match turns a random
	/// same-colored tile into a row or column breaker; a run of 4+ becomes a magnet with two or
	/// more directions, or a rainbow otherwise. Two directions give a bomb_breaker, three an
	/// x_breaker, and a run of 3 gives a line breaker. Returns true when an upgrade was reported.
	/// </summary>
	public bool UpgradeTile (Tile tile, int lengthCount, int dirCount, Grid.Direction swapDirection = Grid.Direction.UNKNOWN, Grid.Direction matchDirection = Grid.Direction.UNKNOWN, List<Grid> matchedList = null,
		bool matched2x2 = false)
	{
		bool upgraded = false;
		switch (tile.tileData.tileType) {
		case TileData.TileType.match_object:

			// OnUpgrade runs before any check, so it also runs for tiles that end up not
			// transformed.
			tile.OnUpgrade();
			// A tile that is already special breaks out of the switch, and the method returns
			// false.
			if (!tile.isSpecialActivable) {
				if (matched2x2) {
					Tile tile1 = MapUtilities.GetRandomTileFromList(gridList, tile.tileData.tileColor, matchedList, true);
					if (tile1 != null) {
						// Range(0, 2) on ints returns 0 or 1, so the row and column breakers each
						// have an even chance.
						int random = UnityEngine.Random.Range(0, 2);
						if (random == 0) {

							Rocket.TransformProcess(tile, tile1, TileData.TileType.row_breaker);
						}
						else {
							
							Rocket.TransformProcess(tile, tile1, TileData.TileType.column_breaker);
						}
					}
					// Reported as upgraded even when no tile was found and nothing was
					// transformed.
					upgraded = true;
				}
				else if (lengthCount >= 4) {
					if (dirCount >= 2) {
						tile.TransformInto(new TileData( TileData.TileType.magnet));
					} else {
						tile.TransformInto(new TileData( TileData.TileType.rainbow));
					}
					upgraded = true;
				}
				else if (dirCount >= 2) {
					if( dirCount >= 3)
					{
						tile.TransformInto(new TileData( TileData.TileType.x_breaker, tile.tileData.tileColor));
					}
					else 
					{
						tile.TransformInto(new TileData( TileData.TileType.bomb_breaker, tile.tileData.tileColor));
					}
					upgraded = true;
				}
				else
				{
					// The swap direction wins over the match direction. A swap to the LEFT gives a
					// row_breaker, but with an unknown swap direction a LEFT match direction gives
					// a column_breaker, so the two axes are read the opposite way.
					if (lengthCount == 3) 
					{
						if (swapDirection == Grid.Direction.LEFT || swapDirection == Grid.Direction.RIGHT) 
						{
							tile.TransformInto(new TileData( TileData.TileType.row_breaker, tile.tileData.tileColor));
						}
						else if (swapDirection == Grid.Direction.TOP || swapDirection == Grid.Direction.BOTTOM) 
						{
							tile.TransformInto(new TileData( TileData.TileType.column_breaker, tile.tileData.tileColor));
						}
						else if (matchDirection == Grid.Direction.LEFT || matchDirection == Grid.Direction.RIGHT) 
						{
							tile.TransformInto(new TileData( TileData.TileType.column_breaker, tile.tileData.tileColor));
						}
						else if (matchDirection == Grid.Direction.TOP || matchDirection == Grid.Direction.BOTTOM) 
						{
							tile.TransformInto(new TileData( TileData.TileType.row_breaker, tile.tileData.tileColor));
						}
						upgraded = true;
						// A run of 3 reports true in every case, even when both directions are
						// UNKNOWN and no branch transforms the tile.
						return true;
					}
					// Runs shorter than 3 with fewer than two directions leave the tile as it is.
					return false;
				}
			}
			break;

        // The hit coconut becomes coconut_2, and in a match of more than 3 a chain of adjacent
        // matched grids is also upgraded.
        case TileData.TileType.coconut_1:
            tile.TransformInto(new TileData(TileData.TileType.coconut_2));

            if (matchedList != null && matchedList.Count > 3)
            {
                // Size of the chain, counting the hit coconut's grid. A match of 5 gives value 3:
                // the coconut's grid plus up to two neighbours.
                int value = matchedList.Count - 2;
                List<Grid> listTemp = new List<Grid>();

                listTemp.Add(tile.grid);

                for (int j = 0; j <= matchedList.Count; j++)
                {
                    if (listTemp.Count >= value)
                    {
                        break;
                    }
                    // Only indices up to Count - 2 are examined, so the last entry of matchedList
                    // is never added.
                    if (j < matchedList.Count - 1)
                    {
                        if (listTemp.Contains(matchedList[j]))
                            continue;
                    }
                    else
                    {
                        break;
                    }

                    // A candidate joins if it touches any grid already in the chain and its tile
                    // is not mid-transform. This is one pass, so a grid that touches only a
                    // later-added member is not looked at again.
                    for (int i = 0; i < listTemp.Count; i++)
                    {

                        if (matchedList[j].CheckIsAdjacent(listTemp[i]) == true)
                        {
                            Tile coconut2Tile = matchedList[j].GetTile();
                            if (coconut2Tile != null && !coconut2Tile.isTransforming)
                            {
                                listTemp.Add(matchedList[j]);
                                coconut2Tile.OnUpgrade();
                                break;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }

                }
            }
            upgraded = true;
            return true;

        default:
			break;
		}
		return upgraded;
	}
	/// <summary>
	/// Only waits one second and changes no state.
	/// </summary>
	IEnumerator waitTime ()
	{
		yield return new WaitForSeconds(1);

	}

	/// <summary>
	/// Waits one second, then activates a row breaker on _grid.
	/// </summary>
	IEnumerator Row (Grid _grid)
	{
		yield return new WaitForSeconds(1);
		RowBreaker.Activate (_grid, true, 1);
	}

	/// <summary>
	/// Waits one second, then activates a column breaker on _grid.
	/// </summary>
	IEnumerator Column (Grid _grid)
	{
		yield return new WaitForSeconds(1);
		ColumnBreaker.Activate (_grid, true, 1);
	}

	/// <summary>
	/// Clears a tile. A special tile damages its own grid and then fires its effect at effectGrid,
	/// which can be a different grid, such as a swap target. Tiles with no case here, and any tile
	/// when ignoreEffect is set, just damage their grid. The grid is then recorded in emptyGrids.
	/// </summary>
	public void ExecuteTile (Tile tile, Grid effectGrid, bool ignoreEffect = false, bool affectNearby = true)
	{
		if (tile == null)
		{
			return;
		}

		// A tile with no grid takes no damage and fires no effect, and nothing is recorded.
		Grid grid = tile.grid;
		if (!ignoreEffect && grid != null)
		{
			switch (tile.tileData.tileType)
			{
			// For each special case, effectGrid must be non-null because its gridData is read
			// without a check.
			case TileData.TileType.bomb_breaker:
                    countStar.CountStar(115);
					// StartCoroutine returns at once, so the damage and activation below run in
					// the same frame.
					StartCoroutine(waitTime());	


                if (grid.gridData.gridType != GridData.GridType.NULL_GRID) 
				{	
					grid.Damage (affectNearby);
				}

				if (effectGrid.gridData.gridType != GridData.GridType.NULL_GRID) {
					BombBreaker.Activate (effectGrid);
				}

				break;

			case TileData.TileType.row_breaker:
                    countStar.CountStar(115);
					StartCoroutine(waitTime());	


                if (grid.gridData.gridType != GridData.GridType.NULL_GRID)
					{
					grid.Damage (affectNearby);

				}

				if (effectGrid.gridData.gridType != GridData.GridType.NULL_GRID)
				{ 
					
					RowBreaker.Activate(effectGrid, true, 1);

				}
				break;

			case TileData.TileType.column_breaker:
                    countStar.CountStar(115);
					StartCoroutine(waitTime());	


                if (grid.gridData.gridType != GridData.GridType.NULL_GRID)
					{
					grid.Damage (affectNearby);

				}

				if (effectGrid.gridData.gridType != GridData.GridType.NULL_GRID)
				{ 
				

					ColumnBreaker.Activate(effectGrid, true, 1);

				}
				break;

			case TileData.TileType.x_breaker:
                    countStar.CountStar(115);
					StartCoroutine(waitTime());	


                if (grid.gridData.gridType != GridData.GridType.NULL_GRID)
					{
					grid.Damage (affectNearby);

				}

				if (effectGrid.gridData.gridType != GridData.GridType.NULL_GRID)
				{ 
			

					XBreaker.Activate(effectGrid);

				}
				break;

			case TileData.TileType.bomb_rainbow:
                    countStar.CountStar(115);
					StartCoroutine(waitTime());	


                if (grid.gridData.gridType != GridData.GridType.NULL_GRID)
					{
					grid.Damage (affectNearby);
			
				}

				if (effectGrid.gridData.gridType != GridData.GridType.NULL_GRID)
				{ 
				
					BombRainbow.Activate(effectGrid);
				}

				break;

			case TileData.TileType.x_rainbow:
                    countStar.CountStar(115);
					StartCoroutine(waitTime());	


                if (grid.gridData.gridType != GridData.GridType.NULL_GRID)
					{
					grid.Damage (affectNearby);

				}

				if (effectGrid.gridData.gridType != GridData.GridType.NULL_GRID)
				{ 
					XRainbow.Activate(effectGrid);
				}

				break;

			// Other tile types, such as magnet and rainbow, are damaged like plain tiles here.
			default:
				if (grid != null) {
					StartCoroutine(waitTime());	


					grid.Damage (affectNearby);

				}
				break;
			}
		}
		else if (grid != null)
		{
			StartCoroutine(waitTime());	


			grid.Damage (affectNearby);

		}

		// The Contains check keeps each grid in emptyGrids only once, even when it is hit by
		// several effects.
		if (grid != null && !emptyGrids.Contains(grid))
		{
			emptyGrids.Add(grid);
		}
	}

	/// <summary>
	/// Hands the pair of swapped special tiles to CombineBooster, together with this controller.
	/// </summary>
	public void ActiveBoosterSwapped(Tile tile1, Tile tile2)
	{
		CombineBooster.Active (this, tile1, tile2);
	}

	/// <summary>
	/// canRunFinishTurn is armed only when moving from idle into a new turn, so a call during
	/// processing does not start a second end-of-turn. Any hint is removed first.
	/// </summary>
	public void StartProcessingPhase(bool newTurn = true)
	{
		if( !isProcessing && newTurn)
		{
			canRunFinishTurn = true;
		}
		HideHelp();
		isProcessing = true;
	}

	/// <summary>
	/// Recolors tiles on color grids. A match_object, bomb_breaker, column_breaker or row_breaker
	/// whose color differs from its grid takes the grid's color and the matching sprite. For
	/// example, a red match_object on a BLUE_GRID becomes blue with matchObjectSprite[0].
	/// </summary>
	public void CheckColorGrid()
	{
		List<Grid> gridsList = mapBuilding.listColorGrid;
		if(gridsList.Count > 0)
		{
			foreach(Grid grid in gridsList)
			{	
				if(grid != null)
				{	
					Tile tile = grid.GetTile ();
					if(tile != null){
						// The inequality casts GridColorType to TileColor, which holds only if
						// both enums share numeric values for the same color.
						if(tile.tileData.tileType == TileData.TileType.match_object && tile.tileData.tileColor != (TileData.TileColor)grid.gridData.gridColorType)
						{
							// The sprite arrays are indexed 0 to 5 in the order blue, green,
							// orange, purple, red, yellow.
							if(grid.gridData.gridColorType == GridData.GridColorType.BLUE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.blue;
								tile.SetMainRender(tileSpawner.matchObjectSprite[0]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.GREEN_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.green;
								tile.SetMainRender(tileSpawner.matchObjectSprite[1]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.ORANGE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.orange;
								tile.SetMainRender(tileSpawner.matchObjectSprite[2]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.PURPLE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.purple;
								tile.SetMainRender(tileSpawner.matchObjectSprite[3]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.RED_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.red;
								tile.SetMainRender(tileSpawner.matchObjectSprite[4]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.YELLOW_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.yellow;
								tile.SetMainRender(tileSpawner.matchObjectSprite[5]);

							}
									
							// The stars effect plays for any differing color, even one that none
							// of the six grid colors matched.
							tileSpawner.ShowStarsEffect(tile);	


						}	if(tile.tileData.tileType == TileData.TileType.bomb_breaker && tile.tileData.tileColor != (TileData.TileColor)grid.gridData.gridColorType)
						{

							if(grid.gridData.gridColorType == GridData.GridColorType.BLUE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.blue;
								tile.SetMainRender(tileSpawner.bombBreakerSprite[0]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.GREEN_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.green;
								tile.SetMainRender(tileSpawner.bombBreakerSprite[1]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.ORANGE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.orange;
								tile.SetMainRender(tileSpawner.bombBreakerSprite[2]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.PURPLE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.purple;
								tile.SetMainRender(tileSpawner.bombBreakerSprite[3]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.RED_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.red;
								tile.SetMainRender(tileSpawner.bombBreakerSprite[4]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.YELLOW_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.yellow;
								tile.SetMainRender(tileSpawner.bombBreakerSprite[5]);

							}
							tileSpawner.ShowStarsEffect(tile);	

						}
						if(tile.tileData.tileType == TileData.TileType.column_breaker && tile.tileData.tileColor != (TileData.TileColor)grid.gridData.gridColorType)
						{

							if(grid.gridData.gridColorType == GridData.GridColorType.BLUE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.blue;
								tile.SetMainRender(tileSpawner.columnBreakerSprite[0]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.GREEN_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.green;
								tile.SetMainRender(tileSpawner.columnBreakerSprite[1]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.ORANGE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.orange;
								tile.SetMainRender(tileSpawner.columnBreakerSprite[2]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.PURPLE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.purple;
								tile.SetMainRender(tileSpawner.columnBreakerSprite[3]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.RED_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.red;
								tile.SetMainRender(tileSpawner.columnBreakerSprite[4]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.YELLOW_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.yellow;
								tile.SetMainRender(tileSpawner.columnBreakerSprite[5]);

							}
							tileSpawner.ShowStarsEffect(tile);	

						}	
						if(tile.tileData.tileType == TileData.TileType.row_breaker && tile.tileData.tileColor != (TileData.TileColor)grid.gridData.gridColorType)
						{

							if(grid.gridData.gridColorType == GridData.GridColorType.BLUE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.blue;
								tile.SetMainRender(tileSpawner.rowBreakerSprite[0]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.GREEN_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.green;
								tile.SetMainRender(tileSpawner.rowBreakerSprite[1]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.ORANGE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.orange;
								tile.SetMainRender(tileSpawner.rowBreakerSprite[2]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.PURPLE_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.purple;
								tile.SetMainRender(tileSpawner.rowBreakerSprite[3]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.RED_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.red;
								tile.SetMainRender(tileSpawner.rowBreakerSprite[4]);

							}	
							if(grid.gridData.gridColorType == GridData.GridColorType.YELLOW_GRID)
							{
								tile.tileData.tileColor = TileData.TileColor.yellow;
								tile.SetMainRender(tileSpawner.rowBreakerSprite[5]);

							}
							tileSpawner.ShowStarsEffect(tile);	
						}	

					}
				}
			}
		}
	}

	/// <summary>
	/// The first call after a new turn, with isFinishTurn true, clears canRunFinishTurn, runs the
	/// conveyor and the grids' end-of-turn effects, and sets cascadeFlag so the board resolves
	/// again. The next call takes the else branch and closes the turn. Passing isFinishTurn false
	/// runs only the grid effects and keeps the turn open.
	/// </summary>
	public void FinishProcessingPhase (bool isFinishTurn = true)
	{
		finishPhaseCount++;

		if (canRunFinishTurn || !isFinishTurn)
		{
			float conveyorTime  = 0;
			bool conveyorFinish = false;

			if (isFinishTurn)
			{
				canRunFinishTurn = false;
				conveyorFinish = conveyorBeltController.HandleConvey(ref conveyorTime);
			}

			bool finish = false;
			float gridExecutionTime = 0;

			for (int i = 0; i < gridList.Count; i++)
			{
				// Every entry of gridList must be non-null here. The OR makes finish true if any
				// grid did something, and each grid can add to gridExecutionTime through the ref.
				finish |= gridList[i].OnTurnEnded(ref gridExecutionTime, isFinishTurn);
			}

			// The wait is the longer of the two timings: with grids at 0.4 s and the conveyor at
			// 0.6 s, the delay is 0.6 s.
			gridExecutionTime = gridExecutionTime > conveyorTime ? gridExecutionTime : conveyorTime;

			if (finish || conveyorFinish)
			{
				GamePlayController.gamePlayController.SetExecutionDelay (gridExecutionTime, 0.15f);
			}

			if (conveyorFinish)
			{
				// Tiles have moved, so any hint is removed and a drop is requested.
				HideHelp();
				GamePlayController.gamePlayController.dropFlag = true;
			}
			GamePlayController.gamePlayController.cascadeFlag = true;

		}
		else
		{
			isProcessing = false;
			StartCoroutine (GamePlayController.gamePlayController.CheckStateGame ());
            GamePlayController.gamePlayController.BossDropBlocker();

            // Reshuffles only when both checkers find no move. On level 4 the reshuffle is skipped
            // when this is the fourth FinishProcessingPhase call.
            if (!mapConditionChecker.CheckAvailableMove()&&!mapConditionCheckerMatch2x2.CheckAvailableMove())
            {
				if(Contance.NUMBER_LEVEL!=4){
					NoMoreMove();
				}else if(finishPhaseCount !=4){
					NoMoreMove();
				}
				
            }
			processingGrids.Clear();
			// Resets the per-turn flag so the next turn begins with it false.
			Yogurt.convertedThisTurn = false;
		}
	}

	/// <summary>
	/// Runs the shrink and the spawn together and returns the longer duration, e.g. 0.3 s and 0.5 s
	/// give 0.5 s.
	/// </summary>
	public float Drop ()
	{
		float shrinkTime = tileSpawner.ShrinkTiles (Grid.Direction.BOTTOM, false);
		float spawnTime = tileSpawner.SpawnTiles (Grid.Direction.BOTTOM);

		shrinkTime = shrinkTime > spawnTime ? shrinkTime : spawnTime;

		return shrinkTime;
	}
	public float Spawn()
	{
		return tileSpawner.SpawnTiles (Grid.Direction.BOTTOM);
	}

	/// <summary>
	/// Like Drop but with diagonal movement allowed and no spawning.
	/// </summary>
	public float DropDiagonal ()
	{
		return tileSpawner.ShrinkTiles (Grid.Direction.BOTTOM, true);
	}

	/// <summary>
	/// Runs cascade matching, then clears every waiting cascade tile that has stopped moving. Tiles
	/// already being cleared are dropped from the list, moving tiles stay for a later call, and the
	/// method returns true if anything happened.
	/// </summary>
	public bool Cascade ()
	{
		bool cascaded = false;

		cascaded |= gameInputProcessor.ProcessInput(gridList, GameEnum.ProcessType.CASCADE);

		for (int i = 0; i < 1; i++)
		{
			Tile cascadedTile = null;

			for (int j = 0; j < tileManager.cascadingTiles.Count; j++)
			{
				if (tileManager.cascadingTiles[j].isMoving == true)
				{
					continue;
				}

				if (tileManager.cascadingTiles[j].isOnClearingProcess == true)
				{
					tileManager.cascadingTiles.RemoveAt(j);
					j--;
					continue;
				}

				cascadedTile = tileManager.cascadingTiles[j];
				if (cascadedTile != null)
				{
					// Remove finds the first matching entry, which is the one at j; j is stepped
					// back so the tile after it is not skipped.
					tileManager.cascadingTiles.Remove(cascadedTile);
					j--;
					ExecuteTile(cascadedTile, cascadedTile.grid, false, true);
					cascaded = true;
				}
			}
		}

		return cascaded;
	}
	/// <summary>
	/// Reshuffles the board with the bottle animation. The animating guard stops a second reshuffle
	/// from starting while one is running.
	/// </summary>
	public void NoMoreMove()
	{
        
		if (noMoreMoveBottle.animating) return;
		 // Held for the length of the reshuffle and released in the final callback below.
		 GamePlayController.gamePlayController.gameInterceptorCount++;
		// Each bottle call gets the running total and returns a duration that is added to it, so
		// the steps play one after another.
		float timeTotal = noMoreMoveBottle.ShowBottle (0);
		timeTotal += noMoreMoveBottle.OpenCap (timeTotal);
		LeanTween.delayedCall (timeTotal, () => {

			List<Grid> effectList = new List<Grid>();

			for (int i = 0; i < gridList.Count; i++)
			{
				if (gridList[i] != null && gridList[i].gridData.gridType != GridData.GridType.NULL_GRID)
				{
					Tile tile = gridList[i].GetTile ();
					// Only plain tiles go into the bottle; special tiles stay where they are.
					if (tile != null && tile.isHit == true &&tile.isSwappable == true && tile.isDroppable == true && tile.isSpecialActivable == false)
					{
						effectList.Add(gridList[i]);
					}
				}
			}
            		float totalTime = 0;
			float delay = 0;
			for (int i = 0; i < effectList.Count; i++)
			{
				Grid grid = effectList[i];
				Tile tile = grid.GetTile();
				// Start times step by 0.005 s per tile, so the 40th tile starts at 0.2 s.
				delay += 0.005f;

				float timeTemp = noMoreMoveBottle.PutTileInBottle (tile, delay);
				// totalTime keeps the latest finish time among all tiles, not their sum.
				if(timeTemp > totalTime)
				{
					totalTime = timeTemp;
				}
			}

			// The grids are reset before the closing, swapping and returning steps animate the
			// tiles back.
			tileSpawner.ResetBoard (effectList);

			totalTime +=  noMoreMoveBottle.CloseCap (totalTime);

			totalTime += noMoreMoveBottle.ActiveSwapping (totalTime);

			totalTime += noMoreMoveBottle.OpenCap (totalTime);

			totalTime += noMoreMoveBottle.ReturnAllTilesToGrids (totalTime);
			
			totalTime += noMoreMoveBottle.CloseCap (totalTime);

			totalTime += noMoreMoveBottle.HideBottle (totalTime);

			// The extra 0.19 s lets the last animation settle before processing resumes.
			LeanTween.delayedCall (totalTime + 0.19f, () => {

				GamePlayController.gamePlayController.SetExecutionDelay(0.1f, 0.15f);
				
				// The count is lowered only while positive, so it never goes below zero.
				if (GamePlayController.gamePlayController.gameInterceptorCount > 0)
				{
					GamePlayController.gamePlayController.gameInterceptorCount--;
				}
				
				GamePlayController.gamePlayController.cascadeFlag = true;
			});

		});
	}
	}
