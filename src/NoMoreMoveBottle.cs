/*
 * Plays the no-move bottle animation as timed steps. Unlike the others, PutTileInBottle returns
 * delay plus its length rather than the length alone. animating is set by ShowBottle and cleared
 * only when HideBottle's tween completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Each step schedules its tween delay seconds from now and returns the tween's length.
public class NoMoreMoveBottle : MonoBehaviour
{
	public bool animating;
	public GameObject cap;
	List<Tile> tilesInBottle = new List<Tile> ();

	void Awake ()
	{
		cap = new GameObject ("Cap");
		cap.transform.SetParent (transform);
		// Starts hidden at scale zero until ShowBottle grows it.
		transform.localScale = Vector3.zero;
	}

	float After (float delay, float time, Action tween)
	{
		LeanTween.delayedCall (delay, tween);
		return time;
	}

	public float ShowBottle (float delay)
	{
		animating = true;
		return After (delay, 0.3f, () => LeanTween.scale (gameObject, Vector3.one, 0.3f));
	}

	public float OpenCap (float delay)
	{
		return After (delay, 0.2f, () => LeanTween.rotateAround (cap, Vector3.back, 90, 0.2f));
	}

	public float CloseCap (float delay)
	{
		return After (delay, 0.2f, () => LeanTween.rotateAround (cap, Vector3.back, -90, 0.2f));
	}

	public float ActiveSwapping (float delay)
	{
		// The returned 0.4 s covers four 0.1 s passes of the swing.
		return After (delay, 0.4f, () => LeanTween.rotateAround (gameObject, Vector3.back, 20, 0.1f).setLoopPingPong ().setRepeat (4));
	}

	public float PutTileInBottle (Tile tile, float delay)
	{
		tilesInBottle.Add (tile);
		return delay + After (delay, 0.3f, () => LeanTween.move (tile.gameObject, transform.position, 0.3f));
	}

	public float ReturnAllTilesToGrids (float delay)
	{
		// Copied and cleared now, so the delayed move takes the tiles held at call time and later
		// puts start a new batch.
		List<Tile> tiles = new List<Tile> (tilesInBottle);
		tilesInBottle.Clear ();
		return After (delay, 0.3f, () => tiles.ForEach (tile => LeanTween.move (tile.gameObject, tile.grid.transform.position, 0.3f)));
	}

	public float HideBottle (float delay)
	{
		return After (delay, 0.3f, () => LeanTween.scale (gameObject, Vector3.zero, 0.3f).setOnComplete (() => animating = false));
	}
}
