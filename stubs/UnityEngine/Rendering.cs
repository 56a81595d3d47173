// Stand-in of the Unity engine: renderers, materials, textures, sprites, lights and render settings (state only).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// Renderers in authored scenes come with a material.
		Material shared;
		Material[] shareds;
		public Renderer() { shared = new Material { name = "Default-Material" }; shareds = new[] { shared }; }
		public bool enabled = true;

		public Material sharedMaterial { get { return shared; } set { shared = value; shareds = new[] { value }; } }
		// The first read makes a copy that this renderer owns, as Unity does.
		public Material material
		{
			get
			{
				if (shared != null && shared.owner != this) { shared = (Material)shared.Copy(); shared.name += " (Instance)"; shared.owner = this; shareds[0] = shared; }
				return shared;
			}
			set { sharedMaterial = value; if (value != null) value.owner = this; }
		}
		// A copy of the array.
		public Material[] materials
		{
			// The array is copied, but it holds the renderer's shared materials, whereas Unity's
			// materials getter hands out per-renderer instances, as material does.
			get { return (Material[])shareds.Clone(); }
			set { shareds = (Material[])value.Clone(); shared = shareds.Length > 0 ? shareds[0] : null; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		internal Renderer owner;
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public Color[] GetPixels() => (Color[])pixels.Clone();
		// u and v run 0..1 over the texture; the four nearest pixels are blended.
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
		}
		static Texture2D white;
		public static Texture2D whiteTexture
		{
			get
			{
				if (white == null)
				{
					white = new Texture2D(4, 4) { name = "white" };
					for (int i = 0; i < white.pixels.Length; i++) white.pixels[i] = Color.white;
				}
				return white;
			}
		}
		/// <summary>
		/// This does nothing because SetPixel writes straight to the pixels that reads return,
		/// whereas Unity needs Apply to upload changes to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Only the texture's name is kept, and the rect, pivot and texture are dropped, whereas
		/// Unity's sprite holds all of them.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
	}

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> points = new List<Vector3>();
		public bool useWorldSpace = true;

		public int positionCount => points.Count;
		public Vector3 GetPosition(int index) => points[index];
		public void SetVertexCount(int count)
		{
			while (points.Count > count) points.RemoveAt(points.Count - 1);
			while (points.Count < count) points.Add(Vector3.zero);
		}
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		// Nothing reads a line's widths or colours, so none are kept.
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
