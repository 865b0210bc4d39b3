/*
 * A board piece: its data, its cell and flags for motion, transformation and clearing, which other
 * code checks before moving, matching or hitting it. Yogurt can be neither swapped nor dropped,
 * and types from row_breaker to x_rainbow in TileData's order count as specials, rainbow and
 * magnet included.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
	public const float transformTime = 0.2f;

	public Grid grid;
	public TileData tileData;
	public Sprite mainRender;
	public bool isMoving, isTransforming, isOnClearingProcess;

	public bool isHit => !isOnClearingProcess;
	public bool isSwappable => tileData.tileType != TileData.TileType.yogurt;
	public bool isDroppable => tileData.tileType != TileData.TileType.yogurt;
	public bool isSpecialActivable => tileData.tileType >= TileData.TileType.row_breaker && tileData.tileType <= TileData.TileType.x_rainbow;

	public void SetMainRender (Sprite sprite)
	{
		mainRender = sprite;
	}

	public void TransformInto (TileData data)
	{
		tileData = data;
		isTransforming = true;
		// isTransforming lasts transformTime, the pulse's full length.
		Pulse (transformTime).setOnComplete (() => isTransforming = false);
	}

	// Grows and shrinks back to full scale, from full scale whatever pulse is running.
	public LTDescr Pulse (float time)
	{
		transform.localScale = Vector3.one;
		return LeanTween.scale (gameObject, Vector3.one * 1.2f, time / 2).setLoopPingPong ().setRepeat (2);
	}

	public void OnUpgrade ()
	{
		if (tileData.tileType == TileData.TileType.coconut_1)
			TransformInto (new TileData (TileData.TileType.coconut_2));
	}
}
