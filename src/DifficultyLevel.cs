/*
 * Three difficulty levels numbered from zero: Easy, Normal and Hard.
 */
using UnityEngine;

public enum DifficultyLevel
{
	Easy,
	Normal,
	Hard
}
