/*
 * Three playback directions: Reverse is -1, Toggle is 0 and Forward is 1.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle,
		Forward
	}
}
