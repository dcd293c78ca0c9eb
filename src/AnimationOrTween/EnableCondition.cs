/*
 * Two enable choices, with DoNothing as 0 and EnableThenPlay as 1.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}
}
