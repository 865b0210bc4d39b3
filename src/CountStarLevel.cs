/*
 * Adds points to a running score, which CheckStateGame compares with the target.
 */
using UnityEngine;

public class CountStarLevel : MonoBehaviour
{
	public int score;

	public void CountStar (int point)
	{
		score += point;
	}
}
