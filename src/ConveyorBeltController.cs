using System.Collections.Generic;
using UnityEngine;

public class ConveyorBeltController : MonoBehaviour
{
	// In belt order: the last grid's tile moves on to the first.
	public List<Grid> conveyorGrids = new List<Grid> ();

	public bool HandleConvey (ref float time)
	{
		List<Tile> tiles = conveyorGrids.ConvertAll (grid => grid.GetTile ());
		bool moved = false;
		for (int i = 0; i < tiles.Count; i++) {
			Grid next = conveyorGrids [(i + 1) % tiles.Count];
			next.SetTile (tiles [i]);
			if (tiles [i] != null) {
				LeanTween.move (tiles [i].gameObject, next.transform.position, 0.3f);
				time = 0.3f;
				moved = true;
			}
		}
		return moved;
	}
}
