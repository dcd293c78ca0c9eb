using UnityEngine;

public static class MathUtil {
	/// <summary>
	/// Returns fallback when any component of v is NaN, else v.
	/// </summary>
	public static Vector3 NaNSafeVector3(Vector3 v, Vector3 fallback) {
		if (float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z)) {
			return fallback;
		}
		return v;
	}

	/// <summary>
	/// Rounds each component to a multiple of 1/factor, e.g. factor 1000 keeps three decimals.
	/// </summary>
	public static Vector3 ReduceDecimals(Vector3 v, float factor) {
		return new Vector3(Round(v.x, factor), Round(v.y, factor), Round(v.z, factor));
	}

	private static float Round(float value, float factor) {
		return (float)(System.Math.Round((double)value * factor) / factor);
	}
}
