using UnityEngine;

public class Rocket : MonoBehaviour
{
	// The target becomes type at once; the rocket only flies to it.
	public static void TransformProcess (Tile from, Tile target, TileData.TileType type)
	{
		target.TransformInto (new TileData (type, target.tileData.tileColor));
		GameObject rocket = new GameObject ("Rocket");
		rocket.transform.position = from.transform.position;
		LeanTween.move (rocket, target.transform.position, 0.3f).setOnComplete (() => Destroy (rocket));
	}
}
