/*
 * Builds the board objects, loads a level and drives the turn loop one frame at a time. Awake
 * wires a MapController to its spawners, checkers and helpers, and Start loads the level file and
 * calls GoPlay. Each Update does one step, a drop or a cascade, until the board settles and the
 * processing phase ends, and it shows a hint once after helpDelay idle seconds of play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayController : MonoBehaviour
{
	const float helpDelay = 5;

	/// <summary>
	/// Set in Awake, so the last controller created is the one MapUtilities and MapBuilding reach.
	/// </summary>
	public static GamePlayController gamePlayController;

	public MapController mapController;
	public bool dropFlag, cascadeFlag;
	public int gameInterceptorCount, targetScore, bossBlockers;
	float executionTime, idleSince;
	bool helpShown;

	void Awake ()
	{
		gamePlayController = this;
		GameObject map = new GameObject ("Map");
		// The board starts off screen: GoPlay slides it in.
		map.transform.position = new Vector3 (10, 0, 0);
		mapController = map.AddComponent<MapController> ();
		mapController.gamePlayController = this;
		mapController.gridList = new List<Grid> ();
		mapController.processingGrids = new List<Grid> ();
		mapController.emptyGrids = new List<Grid> ();
		mapController.gridSpawner = map.AddComponent<GridSpawner> ();
		mapController.tileSpawner = map.AddComponent<TileSpawner> ();
		mapController.conveyorBeltController = map.AddComponent<ConveyorBeltController> ();
		mapController.mapBuilding = map.AddComponent<MapBuilding> ();
		mapController.countStar = map.AddComponent<CountStarLevel> ();
		mapController.noMoreMoveBottle = new GameObject ("Bottle").AddComponent<NoMoreMoveBottle> ();
		mapController.pauseBT = gameObject.AddComponent<Button> ();
		mapController.bt1 = gameObject.AddComponent<Button> ();
		mapController.bt3 = gameObject.AddComponent<Button> ();
		mapController.tileManager = new TileManagerMatch3 ();
		mapController.gameInputProcessor = new GameInputProcessor (mapController);
		mapController.mapConditionChecker = new MapConditionChecker (mapController, false);
		mapController.mapConditionCheckerMatch2x2 = new MapConditionChecker (mapController, true);
	}

	void Start ()
	{
		GameManager.gameState = GameManager.GameState.WAITING;
		// Reads Levels/<NUMBER_LEVEL>.txt beside the program, for example Levels/3.txt; a missing
		// file throws.
		mapController.mapBuilding.BuildMap (File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Levels", Contance.NUMBER_LEVEL + ".txt")));
		mapController.GoPlay ();
	}

	void Update ()
	{
		// While this holds nothing advances, not even the idle clock.
		if (gameInterceptorCount > 0 || Time.time < executionTime)
			return;
		if (dropFlag) {
			dropFlag = false;
			float dropTime = mapController.Drop ();
			float diagonalTime = mapController.DropDiagonal ();
			// While diagonal falls still happen the next step drops again, so the cascade only
			// runs after a pass without them.
			dropFlag = diagonalTime > 0;
			mapController.CheckColorGrid ();
			cascadeFlag = true;
			SetExecutionDelay (dropTime, diagonalTime);
		} else if (cascadeFlag) {
			cascadeFlag = false;
			// true means more was cleared, so the board drops again; otherwise the phase ends.
			if (mapController.Cascade ())
				dropFlag = true;
			else if (mapController.isProcessing)
				mapController.FinishProcessingPhase ();
		} else if (mapController.isProcessing) {
			dropFlag = true;
		} else if (GameManager.gameState == GameManager.GameState.PLAYING && !helpShown && Time.time - idleSince >= helpDelay) {
			helpShown = true;
			mapController.ShowHelp ();
		}
		// Processing or not playing restarts the idle clock, so the hint needs helpDelay seconds
		// of quiet play.
		if (mapController.isProcessing || GameManager.gameState != GameManager.GameState.PLAYING) {
			idleSince = Time.time;
			helpShown = false;
		}
	}

	// The loop waits the longer of the two.
	public void SetExecutionDelay (float delay, float minDelay)
	{
		// At time 10 with 0.3 and 0.5 the loop resumes at 10.5.
		executionTime = Time.time + Math.Max (delay, minDelay);
	}

	public IEnumerator CheckStateGame ()
	{
		if (mapController.countStar.score >= targetScore)
			GameManager.gameState = GameManager.GameState.WIN;
		yield break;
	}

	// The boss turns bossBlockers random plain match objects into yogurt.
	public void BossDropBlocker ()
	{
		List<Grid> grids = mapController.gridList.FindAll (grid => grid.GetTile () != null && grid.GetTile ().tileData.tileType == TileData.TileType.match_object);
		// Picks are removed from the candidates, so no tile is hit twice, and the loop stops when
		// none are left.
		for (int i = 0; i < bossBlockers && grids.Count > 0; i++) {
			Grid grid = grids [UnityEngine.Random.Range (0, grids.Count)];
			grids.Remove (grid);
			grid.GetTile ().TransformInto (new TileData (TileData.TileType.yogurt));
		}
	}
}
