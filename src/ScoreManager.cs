/*
 * Keeps the score in a static field, which no level load resets.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	public static int score;
}
