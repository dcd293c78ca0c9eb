// Stand-in for the Unity engine (UnityEngine): Terrain (a MonoBehaviour, as in Unity 4) and its height grid.
namespace UnityEngine {
	public class Terrain : MonoBehaviour {
		public float detailObjectDensity { get; set; } = 1f;
		public float detailObjectDistance { get; set; } = 80f;
		public TerrainData terrainData { get; set; }
	}

	public class TerrainData : Object {
		float[,] heights = new float[1, 1];

		/// <summary>World size; size.y is the height a grid value of 1 stands for.</summary>
		public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);

		/// <summary>Samples per side; setting it clears the grid.</summary>
		public int heightmapResolution {
			get { return heights.GetLength(0); }
			set { heights = new float[Mathf.Max(1, value), Mathf.Max(1, value)]; }
		}

		/// <summary>Host API: writes values 0..1 from [yBase, xBase], indexed [y, x] as Unity does.</summary>
		public void SetHeights(int xBase, int yBase, float[,] values) {
			for (int y = 0; y < values.GetLength(0); y++)
				for (int x = 0; x < values.GetLength(1); x++) heights[yBase + y, xBase + x] = values[y, x];
		}

		/// <summary>Bilinear over the grid at x, y in 0..1, times size.y.</summary>
		public float GetInterpolatedHeight(float x, float y) {
			int n = heightmapResolution - 1;
			float fx = Mathf.Clamp01(x) * n, fy = Mathf.Clamp01(y) * n;
			int x0 = Mathf.Min((int)fx, Mathf.Max(n - 1, 0)), y0 = Mathf.Min((int)fy, Mathf.Max(n - 1, 0));
			int x1 = Mathf.Min(x0 + 1, n), y1 = Mathf.Min(y0 + 1, n);
			float tx = fx - x0, ty = fy - y0;
			float bottom = heights[y0, x0] + (heights[y0, x1] - heights[y0, x0]) * tx;
			float top = heights[y1, x0] + (heights[y1, x1] - heights[y1, x0]) * tx;
			return (bottom + (top - bottom) * ty) * size.y;
		}
	}
}
