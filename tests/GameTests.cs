using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TileData.TileType;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Tests share static state (GameManager.gameState, Contance.NUMBER_LEVEL) and rewrite level files
/// on disk, which is why the assembly turns off test parallelization.
/// </summary>
public class GameTests
{
	GamePlayController game;
	MapController map;

	// Starts a level as the example does; with rows, they are written first as level 9.
	void Begin (int level, params string[] rows)
	{
		SceneManager.LoadScene (0);
		// The rows are written before NUMBER_LEVEL is set and the controller is created, so the
		// level is built from them rather than from a stale file left by an earlier test.
		if (rows.Length > 0)
			File.WriteAllLines (Path.Combine (AppContext.BaseDirectory, "Levels", level + ".txt"), rows);
		Contance.NUMBER_LEVEL = level;
		game = new GameObject ("Game").AddComponent<GamePlayController> ();
		map = game.mapController;
	}

	/// <summary>
	/// Unlike Begin, this waits until the board has settled; Begin returns at once for tests that
	/// must watch the first frames.
	/// </summary>
	void Start (int level, params string[] rows)
	{
		Begin (level, rows);
		StepUntil (Settled);
	}

	/// <summary>
	/// Settled means all of these hold together: the state is not WAITING, nothing is processing,
	/// no interceptor is active, and no drop or cascade is pending.
	/// </summary>
	bool Settled () => GameManager.gameState != GameManager.GameState.WAITING && !map.isProcessing
		&& game.gameInterceptorCount == 0 && !game.dropFlag && !game.cascadeFlag;

	void StepUntil (Func<bool> condition)
	{
		int frame = 0;
		// The loop always steps at least one frame, and gives up after 3000 frames (50 simulated
		// seconds) so that a board that never settles fails the assert instead of hanging.
		do
			Time.Step (1 / 60f);
		while (!condition () && ++frame < 3000);
		Assert.True (condition ());
	}

	Grid GridAt (int x, int y) => MapUtilities.GetGrid (x, y);
	/// <summary>
	/// Returns null when the grid holds no tile, which the tests assert on for cleared cells.
	/// </summary>
	Tile At (int x, int y) => GridAt (x, y).GetTile ();

	void Make (int x, int y, TileData.TileType type)
	{
		At (x, y).tileData = new TileData (type, TileData.TileColor.blue);
	}

	[Fact]
	public void StartingALevelBuildsItAndPlaysTheIntro ()
	{
		foreach (int level in new[] { 0, 1 }) {
			Start (level);
			// Lets the first pass's pulses end.
			Time.Step (0.5f);
			// The levels are 7 by 7: 7 × 7 = 49 grids.
			Assert.Equal (49, map.gridList.Count);
			Assert.All (map.gridList, grid => Assert.True (grid.GetTile () == null || grid.GetTile ().transform.localScale.Equals (Vector3.one)));
			Assert.Equal (0, map.transform.position.x);
			Assert.True (map.pauseBT.interactable);
			Assert.Equal (GameManager.GameState.PLAYING, GameManager.gameState);
			Assert.Equal (level == 0, map.bt1.interactable);
			Assert.Equal (level == 0, map.bt3.interactable);
		}
		// The first pass ended the turn: the boss added a yogurt to the level's two.
		Assert.Equal (3, map.gridList.FindAll (grid => grid.GetTile ()?.tileData.tileType == yogurt).Count);
	}

	[Fact]
	public void AnIdleBoardHintsTheFoundMoveUntilTheNextTurn ()
	{
		Start (0);
		Tile tile1 = map.helpTile1, tile2 = map.helpTile2;
		Assert.Same (At (6, 4), tile1);
		Assert.Same (At (6, 5), tile2);
		float settled = Time.time;
		StepUntil (() => tile1.transform.localPosition.y < 0 && tile2.transform.localPosition.y > 0);
		// The hint starts only after about five idle seconds.
		Assert.True (Time.time - settled > 4.9f);
		map.StartProcessingPhase ();
		Time.Step (0.2f);
		Assert.Equal (Vector3.zero, tile1.transform.localPosition);
		Assert.Equal (Vector3.zero, tile2.transform.localPosition);
		Assert.Null (map.helpTile1);
	}

	TileData.TileType? AfterFirstMatch (int x, int y, params string[] rows)
	{
		var level = new List<string> { "100 0" };
		level.AddRange (rows);
		Begin (9, level.ToArray ());
		// This stops on the first frame a grid is emptied, so the upgraded tile is read before the
		// refill can replace it.
		StepUntil (() => map.emptyGrids.Count > 0);
		return At (x, y)?.tileData.tileType;
	}

	[Fact]
	public void AMatchUpgradesOneTileByItsShape ()
	{
		Assert.Contains (AfterFirstMatch (2, 2, "-b-b-g", "-b-b-o", "-g-o-b"), new TileData.TileType?[] { row_breaker, column_breaker });
		Assert.Null (At (0, 0));
		Assert.Equal (rainbow, AfterFirstMatch (0, 0, "-r-r-r-r"));
		Assert.Equal (magnet, AfterFirstMatch (0, 0, "-g-g-g-g", "-g-o-y-o", "-g-y-o-y"));
		Assert.Equal (bomb_breaker, AfterFirstMatch (0, 2, "-y-g-o", "-y-o-g", "-y-y-y"));
		Assert.Equal (TileData.TileColor.yellow, At (0, 2).tileData.tileColor);
		Assert.Equal (x_breaker, AfterFirstMatch (1, 0, "-p-p-p", "-g-p-o", "-o-p-g"));
		Assert.Equal (row_breaker, AfterFirstMatch (0, 0, "-r-g", "-r-o", "-r-g"));
		// Coconuts grow; the yogurt beside the cleared tiles is cleared.
		Assert.Equal (coconut_2, AfterFirstMatch (0, 0, "-B-B-b-b", "-o-g-#-o"));
		Assert.Equal (coconut_2, At (1, 0).tileData.tileType);
		Assert.Null (At (2, 0));
		Assert.Null (At (2, 1));
	}

	[Fact]
	public void AfterAMatchTheLoopRefillsAndSettlesWithNoMatchLeft ()
	{
		AfterFirstMatch (0, 0, "-r-r-r-g", "-g-o-y-o", "-o-y-g-y");
		StepUntil (Settled);
		Assert.All (map.gridList, grid => Assert.True (grid.GetTile () != null && !MapUtilities.IsMatched (grid, true)));
	}

	[Fact]
	public void EachSpecialClearsItsAreaScoresAndChains ()
	{
		var areas = new Dictionary<TileData.TileType, Func<int, int, bool>> {
			{ row_breaker, (x, y) => y == 0 },
			{ column_breaker, (x, y) => x == 0 },
			{ bomb_breaker, (x, y) => Math.Max (Math.Abs (x), Math.Abs (y)) <= 1 },
			{ x_breaker, (x, y) => Math.Abs (x) == Math.Abs (y) },
			{ bomb_rainbow, (x, y) => Math.Max (Math.Abs (x), Math.Abs (y)) <= 2 },
			{ x_rainbow, (x, y) => Math.Abs (x) == Math.Abs (y) || x == 0 || y == 0 },
		};
		foreach (var area in areas) {
			Start (0);
			Make (3, 3, area.Key);
			map.ExecuteTile (At (3, 3), GridAt (3, 3));
			Assert.All (map.gridList, grid => Assert.Equal (area.Value (grid.x - 3, grid.y - 3), grid.GetTile () == null));
			Assert.Equal (115, map.countStar.score);
			// Only the executed tile's grid is recorded as empty, even though the whole area was
			// cleared.
			Assert.Equal (new List<Grid> { GridAt (3, 3) }, map.emptyGrids);
		}
		Start (0);
		Make (3, 3, row_breaker);
		Make (0, 3, column_breaker);
		Make (1, 3, column_breaker);
		map.ExecuteTile (At (3, 3), GridAt (3, 3));
		// The column breaker hit by the row is not cleared yet; its area goes off only when
		// Cascade runs.
		Assert.NotNull (At (0, 3));
		Assert.True (map.Cascade ());
		Assert.All (map.gridList, grid => Assert.Equal (grid.x <= 1 || grid.y == 3, grid.GetTile () == null));
		Assert.Equal (345, map.countStar.score);
	}

	[Fact]
	public void SwappedBoostersCombine ()
	{
		Start (0);
		Make (2, 3, row_breaker);
		Make (3, 3, column_breaker);
		map.ActiveBoosterSwapped (At (2, 3), At (3, 3));
		Assert.All (map.gridList, grid => Assert.Equal (grid.x == 3 || grid.y == 3, grid.GetTile () == null));
		Start (0);
		Make (2, 3, rainbow);
		Make (3, 3, bomb_breaker);
		map.ActiveBoosterSwapped (At (2, 3), At (3, 3));
		Assert.All (map.gridList, grid => Assert.Equal (Math.Max (Math.Abs (grid.x - 3), Math.Abs (grid.y - 3)) <= 2, grid.GetTile () == null));
		StepUntil (Settled);
		Assert.All (map.gridList, grid => Assert.NotNull (grid.GetTile ()));
	}

	[Fact]
	public void ColourGridsRecolourTheTilesOnThem ()
	{
		Start (9, "100 0", "-b-g-o-p", "R Yo-g-y", "-p-b-p-p");
		Assert.Equal (TileData.TileColor.red, At (0, 1).tileData.tileColor);
		Assert.Same (map.tileSpawner.matchObjectSprite [4], At (0, 1).mainRender);
		TileSpawner spawner = map.tileSpawner;
		foreach (var (type, sprites) in new[] { (bomb_breaker, spawner.bombBreakerSprite), (row_breaker, spawner.rowBreakerSprite), (column_breaker, spawner.columnBreakerSprite) }) {
			Make (1, 1, type);
			map.CheckColorGrid ();
			Assert.Equal (TileData.TileColor.yellow, At (1, 1).tileData.tileColor);
			Assert.Same (sprites [5], At (1, 1).mainRender);
		}
	}

	int Yogurts () => map.gridList.FindAll (grid => grid.GetTile ()?.tileData.tileType == yogurt).Count;

	[Fact]
	public void ATurnMovesTheBeltSpreadsYogurtDropsABlockerAndWins ()
	{
		Start (9, "115 1", ">p>b>p>g>p", "-#-g-b-p-b", "-p-b-g-b-p", "-b-o-b-o-b");
		List<Tile> belt = map.conveyorBeltController.conveyorGrids.ConvertAll (grid => grid.GetTile ());
		int yogurts = Yogurts ();
		map.countStar.CountStar (115);
		map.StartProcessingPhase ();
		StepUntil (Settled);
		for (int x = 0; x < 5; x++)
			Assert.Same (belt [x], At ((x + 1) % 5, 0));
		Assert.Equal (yogurts + 2, Yogurts ());
		Assert.Equal (GameManager.GameState.WIN, GameManager.gameState);
	}

	[Fact]
	public void TilesFallPastNullGridsAndAroundYogurtAndNewOnesFillTheTop ()
	{
		Start (9, "100 0", "-g-y-b-o-b", ". -#-o-b-p", "-b-p-g-y-o", "-o-g-p-b-g");
		Tile g = At (0, 0), y = At (1, 0), o = At (2, 1), b = At (0, 2), p = At (1, 2);
		GridAt (0, 3).Damage (false);
		GridAt (1, 3).Damage (false);
		GridAt (2, 0).Damage (false);
		Assert.Equal (0.1f, map.Spawn ());
		Assert.NotNull (At (2, 0));
		Assert.Null (At (0, 3));
		Assert.Equal (0.2f, map.Drop ());
		Assert.Same (b, At (0, 3));
		Assert.Same (g, At (0, 2));
		Assert.NotNull (At (0, 0));
		Assert.Same (p, At (1, 3));
		Assert.Null (At (1, 2));
		Assert.Same (y, At (1, 0));
		Assert.Equal (0.2f, map.DropDiagonal ());
		Assert.Same (o, At (1, 2));
		Assert.Null (At (2, 1));
	}

	[Fact]
	public void ABoardWithNoMoveIsReshuffledInTheBottle ()
	{
		Begin (9, "100 0", "-b-g-o", "-g-o-b", "-o-b-g");
		StepUntil (() => map.noMoreMoveBottle.animating);
		List<Tile> before = map.gridList.ConvertAll (grid => grid.GetTile ());
		StepUntil (() => game.gameInterceptorCount == 0);
		List<Tile> after = map.gridList.ConvertAll (grid => grid.GetTile ());
		Assert.False (map.noMoreMoveBottle.animating);
		// A reshuffle keeps the same set of tiles but changes their order, and it snaps each tile
		// back to its grid's position.
		Assert.True (new HashSet<Tile> (before).SetEquals (after));
		Assert.NotEqual (before, after);
		Assert.All (after, tile => Assert.Equal (tile.grid.transform.position, tile.transform.position));
		Assert.True (map.mapConditionChecker.CheckAvailableMove ());
	}
}
