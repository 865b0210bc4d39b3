/*
 * Creates cell objects under the map; cell (x, y) sits at local (x, -y), so rows grow downward.
 */
using UnityEngine;

public class GridSpawner : MonoBehaviour
{
	public Grid SpawnGrid (int x, int y, GridData gridData)
	{
		Grid grid = new GameObject ("Grid").AddComponent<Grid> ();
		grid.x = x;
		grid.y = y;
		grid.gridData = gridData;
		grid.transform.SetParent (transform);
		grid.transform.localPosition = new Vector3 (x, -y, 0);
		return grid;
	}
}
