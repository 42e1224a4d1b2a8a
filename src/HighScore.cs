/*
 * Holds one high score as a value type, so each copy is independent.
 */
using UnityEngine;

public struct HighScore
{
	public int score;
}
