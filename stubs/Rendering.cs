// Stand-in for the Unity engine (UnityEngine): Renderer, MeshRenderer, MeshFilter, SkinnedMeshRenderer, ParticleSystemRenderer,
// TrailRenderer, Material, Shader, Texture, Texture2D, RenderTexture, Camera, Mesh, Font, TextAsset, TextMesh.
// Plain replacement so the game's scripts build and run without Unity: nothing is drawn, but materials keep their
// properties, Shader keeps global values, and Texture2D holds pixels and encodes them as a real PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool _enabled = true;
		Material _material;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		// The renderer's own material: the first read makes a copy of the assigned one (or a blank
		// one if none was assigned) that belongs to this renderer alone, as Unity does.
		public Material material
		{
			get
			{
				if ((object)_material == null || !ReferenceEquals(_material.owner, this))
				{
					_material = (object)_material == null ? new Material((Shader)null) : new Material(_material);
					_material.owner = this;
				}
				return _material;
			}
			set { _material = value; }
		}

		// host-side: the material the renderer shares with others (not copied on read).
		public Material sharedMaterial { get { return _material; } set { _material = value; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	// Holds the mesh an object shows; nothing is drawn.
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
	}

	public sealed class TrailRenderer : Renderer
	{
		// Nothing is drawn, so there are no trail points to drop.
		public void Clear()
		{
		}
	}

	public class Material : Object
	{
		// The renderer whose own copy this is (see Renderer.material); null for shared materials.
		[NonSerialized] internal Renderer owner;
		Shader _shader;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			_shader = shader;
		}

		// A copy of source, named as Unity names a renderer's instance.
		internal Material(Material source)
		{
			_shader = source._shader;
			name = source.name + " (Instance)";
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get { return _shader; } set { _shader = value; } }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			Copy(mat.colors, colors);
			Copy(mat.floats, floats);
			Copy(mat.vectors, vectors);
			Copy(mat.offsets, offsets);
			Copy(mat.scales, scales);
		}

		static void Copy<T>(Dictionary<string, T> from, Dictionary<string, T> to)
		{
			to.Clear();
			foreach (KeyValuePair<string, T> p in from) to[p.Key] = p.Value;
		}

		public Color GetColor(string name)
		{
			Color c;
			return colors.TryGetValue(name, out c) ? c : default(Color);
		}

		public void SetColor(string name, Color value) { colors[name] = value; }

		public void SetFloat(string name, float value) { floats[name] = value; }

		// host-side: reads back a float property (Unity's GetFloat).
		public float GetFloat(string name)
		{
			float f;
			return floats.TryGetValue(name, out f) ? f : 0f;
		}

		public Vector4 GetVector(string name)
		{
			Vector4 v;
			return vectors.TryGetValue(name, out v) ? v : default(Vector4);
		}

		public void SetVector(string name, Vector4 value) { vectors[name] = value; }

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 v;
			return offsets.TryGetValue(name, out v) ? v : Vector2.zero;
		}

		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }

		public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }

		// host-side: reads back a texture scale (Unity's GetTextureScale); unset scales are (1, 1).
		public Vector2 GetTextureScale(string name)
		{
			Vector2 v;
			return scales.TryGetValue(name, out v) ? v : Vector2.one;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
		static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();

		Shader(string name)
		{
			this.name = name;
		}

		// host-side: the shader of that name, the same object each time it is asked for.
		public static Shader Find(string name)
		{
			Shader s;
			if (!byName.TryGetValue(name, out s))
			{
				s = new Shader(name);
				byName[name] = s;
			}
			return s;
		}

		public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }

		// host-side: reads back a global value (Unity's GetGlobalFloat); unset values are 0.
		public static float GetGlobalFloat(string name)
		{
			float f;
			return globalFloats.TryGetValue(name, out f) ? f : 0f;
		}
	}

	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
		readonly int w, h;
		// RGBA, 4 bytes a pixel, rows from the bottom up as in Unity; all zero (blank) at first.
		readonly byte[] pixels;

		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
			pixels = new byte[w * h * 4];
		}

		// Nothing is ever drawn, so the pixels read from the screen or the active render texture are
		// blank: the block of the source's size at (destX, destY) is cleared.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int rw = (int)source.width, rh = (int)source.height;
			for (int y = Math.Max(destY, 0); y < Math.Min(destY + rh, h); y++)
				for (int x = Math.Max(destX, 0); x < Math.Min(destX + rw, w); x++)
					Array.Clear(pixels, (y * w + x) * 4, 4);
		}

		// Uploading to the graphics card: nothing to do here, the pixels already live in memory.
		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			// Scanlines top row first, each with filter byte 0 (none).
			byte[] raw = new byte[h * (w * 4 + 1)];
			int at = 0;
			for (int y = h - 1; y >= 0; y--)
			{
				raw[at++] = 0;
				Buffer.BlockCopy(pixels, y * w * 4, raw, at, w * 4);
				at += w * 4;
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				zs.Write(raw, 0, raw.Length);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)w);
			BigEndian(ihdr, 4, (uint)h);
			ihdr[8] = 8; // bits per channel
			ihdr[9] = 6; // colour type: RGBA
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc32.Update(0xFFFFFFFFu, head, 4, 4);
			crc = Crc32.Update(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			BigEndian(tail, 0, crc);
			s.Write(tail, 0, 4);
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
	}

	// CRC-32 as PNG uses it (polynomial 0xEDB88320, reflected).
	internal static class Crc32
	{
		static readonly uint[] table = Build();

		static uint[] Build()
		{
			uint[] t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}

		internal static uint Update(uint crc, byte[] data, int offset, int count)
		{
			for (int i = offset; i < offset + count; i++)
				crc = table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		// host-side
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Camera : Behaviour
	{
		float _aspect;
		bool aspectSet;

		// The enabled camera tagged MainCamera, as in Unity, or else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.tag == "MainCamera") return c;
					if ((object)first == null) first = c;
				}
				return first;
			}
		}

		public float fieldOfView { get; set; } = 60f;

		public bool orthographic { get; set; }

		// The screen's width over its height until a script sets it.
		public float aspect
		{
			get { return aspectSet ? _aspect : (float)Screen.width / Screen.height; }
			set { _aspect = value; aspectSet = true; }
		}

		// Rendering draws nothing here.
		public void Render()
		{
		}
	}

	public sealed class Mesh : Object
	{
		// host-side
		public Mesh()
		{
		}
	}

	public class Font : Object
	{
		// host-side
		public Font(string name)
		{
			this.name = name;
		}
	}

	public class TextAsset : Object
	{
		readonly string _text;

		// host-side: a text asset holding that text.
		public TextAsset(string text)
		{
			_text = text;
		}

		public string text { get { return _text; } }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";

		public Color color { get; set; } = Color.white;
	}
}
