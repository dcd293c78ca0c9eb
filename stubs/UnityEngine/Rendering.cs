// Stand-in for the Unity engine (UnityEngine): cameras, lights, renderers, materials and textures as plain data
// (nothing is drawn); Gizmos lines are noted.
using System.Collections.Generic;

namespace UnityEngine {
	public enum LightShadows { None, Hard, Soft }

	public sealed class Light : Behaviour {
		public float intensity { get; set; } = 1f;
		public LightShadows shadows { get; set; }
	}

	public sealed class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (Camera c in Engine.FindAll<Camera>()) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>From the camera's position through the viewport point (0..1 on x and y).</summary>
		public Ray ViewportPointToRay(Vector3 position) {
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((2f * position.x - 1f) * tan * aspect, (2f * position.y - 1f) * tan, 1f);
			return new Ray(transform.position, (transform.rotation * local).normalized);
		}

		/// <summary>Notes the faces asked for on the cubemap.</summary>
		public bool RenderToCubemap(Cubemap cubemap, int faceMask = 63) {
			cubemap.renderedFaces.Add(faceMask);
			return true;
		}
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		public Material[] materials { get; set; } = { new Material() };
		public Material material => materials[0];
		/// <summary>Host-settable box in the object's own space (default: the unit cube).</summary>
		public Bounds localBounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);

		/// <summary>World axis-aligned box around localBounds under the transform's position, rotation and lossyScale.</summary>
		public Bounds bounds {
			get {
				Vector3 c = localBounds.center, e = localBounds.extents, s = transform.lossyScale;
				Vector3 min = Vector3.one * float.PositiveInfinity, max = Vector3.one * float.NegativeInfinity;
				for (int i = 0; i < 8; i++) {
					Vector3 corner = c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
					Vector3 w = transform.position + transform.rotation * Vector3.Scale(corner, s);
					min = Vector3.Min(min, w);
					max = Vector3.Max(max, w);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		/// <summary>A clone gets its own material instances, as touching `materials` gives in Unity.</summary>
		internal override void AfterClone() {
			materials = System.Array.ConvertAll(materials, m => m == null ? null : new Material(m));
		}
	}

	public class Material : Object {
		public Color color { get; set; } = Color.white;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material() { }

		public Material(Material source) {
			name = source.name;
			color = source.color;
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { textures.TryGetValue(propertyName, out Texture t); return t; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { offsets.TryGetValue(propertyName, out Vector2 v); return v; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.one; }
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture {
		readonly byte[] pixels;

		/// <summary>RGBA, one byte per channel, all zero at first.</summary>
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		/// <summary>Coordinates wrap around (Repeat), negative ones too.</summary>
		public Color GetPixel(int x, int y) {
			int i = Index(x, y);
			return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
		}

		public void SetPixel(int x, int y, Color color) {
			int i = Index(x, y);
			pixels[i] = ToByte(color.r); pixels[i + 1] = ToByte(color.g); pixels[i + 2] = ToByte(color.b); pixels[i + 3] = ToByte(color.a);
		}

		int Index(int x, int y) {
			x %= width; if (x < 0) x += width;
			y %= height; if (y < 0) y += height;
			return (y * width + x) * 4;
		}

		static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }
	}

	public sealed class Cubemap : Texture {
		/// <summary>What cameras rendered into it: each render's face mask.</summary>
		public List<int> renderedFaces = new List<int>();

		public Cubemap(int size) { width = height = size; }
	}

	/// <summary>A movie with a clock only: it runs on unscaled time while playing and stops by itself at its end.</summary>
	public sealed class MovieTexture : Texture {
		public float duration { get; set; }
		public bool isPlaying { get; private set; }
		float time;

		public void Play() {
			if (isPlaying) return;
			isPlaying = true;
			Engine.FrameTicked += Tick;
		}

		public void Pause() {
			if (!isPlaying) return;
			isPlaying = false;
			Engine.FrameTicked -= Tick;
		}

		public void Stop() { Pause(); time = 0f; }

		void Tick() {
			time += Time.unscaledDeltaTime;
			if (time >= duration) Stop();
		}
	}

	public class TextAsset : Object {
		public string text { get; set; }
	}

	public static class Gizmos {
		/// <summary>Every line drawn.</summary>
		public static readonly List<(Vector3 from, Vector3 to)> lines = new List<(Vector3 from, Vector3 to)>();

		public static void DrawLine(Vector3 from, Vector3 to) { lines.Add((from, to)); }
	}
}
