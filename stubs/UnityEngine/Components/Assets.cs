// Stand-in for the Unity engine: the asset classes (Shader, Material, Texture, Texture2D,
// RenderTexture, Font, Mesh, CombineInstance). They keep the values they are given and draw nothing;
// a Texture2D keeps real pixels.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
	}

	public sealed class Shader : Object
	{
		public Shader() { }

		// Shaders are named assets; each name stands for one shader.
		static readonly Dictionary<string, Shader> s_kShaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader shader;
			// Any name gives a shader here, unlike Unity, whose Shader.Find returns null for a
			// shader it cannot find.
			if (!s_kShaders.TryGetValue(name, out shader))
			{
				shader = new Shader { name = name };
				s_kShaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_kProperties = new Dictionary<string, object>();

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			mainTextureOffset = source.mainTextureOffset;
			foreach (KeyValuePair<string, object> kPair in source.m_kProperties) m_kProperties[kPair.Key] = kPair.Value;
		}

		public Shader shader { get; set; }

		// the render queue of the shader's default (geometry) pass unless one is set
		public int renderQueue { get; set; } = 2000;
		public Vector2 mainTextureOffset { get; set; }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public bool HasProperty(string propertyName) { return m_kProperties.ContainsKey(propertyName); }

		public void SetColor(string propertyName, Color color) { m_kProperties[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, new Color(0f, 0f, 0f, 0f)); }
		public void SetFloat(string propertyName, float value) { m_kProperties[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { m_kProperties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }

		T Get<T>(string propertyName, T fallback)
		{
			object value;
			return m_kProperties.TryGetValue(propertyName, out value) && value is T ? (T)value : fallback;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_kPixels;
		int m_iWidth, m_iHeight;

		public Texture2D() : this(0, 0) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}

		public TextureFormat format { get; private set; }
		public override int width { get { return m_iWidth; } set { throw new InvalidOperationException("Texture2D.width is read-only"); } }
		public override int height { get { return m_iHeight; } set { throw new InvalidOperationException("Texture2D.height is read-only"); } }

		void Resize(int width, int height)
		{
			m_iWidth = Math.Max(0, width);
			m_iHeight = Math.Max(0, height);
			m_kPixels = new Color[m_iWidth * m_iHeight];
		}

		public Color GetPixel(int x, int y)
		{
			if (m_iWidth == 0 || m_iHeight == 0) return new Color(0f, 0f, 0f, 0f);
			// Out-of-range coordinates are always clamped here, whereas Unity clamps or repeats
			// them according to the texture's wrap mode.
			x = Mathf.Clamp(x, 0, m_iWidth - 1);
			y = Mathf.Clamp(y, 0, m_iHeight - 1);
			return m_kPixels[y * m_iWidth + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_iWidth || y >= m_iHeight) return;
			m_kPixels[y * m_iWidth + x] = color;
		}

		/// <summary>
		/// Uploads nothing here; in Unity this copies the set pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// Reads back the active render target; nothing is drawn here, so the pixels are cleared.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
		}

		// Takes the size from a PNG header (images are not decoded: nothing is drawn).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			for (int i = 0; i < sig.Length; i++)
				if (data[i] != sig[i]) return data[0] == 0xFF && data[1] == 0xD8; // JPEG: size kept
			Resize(ReadInt32BE(data, 16), ReadInt32BE(data, 20));
			return true;
		}

		static int ReadInt32BE(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}

		// A real PNG of the pixels (8-bit RGBA, no filter, zlib-deflated).
		public byte[] EncodeToPNG()
		{
			var raw = new System.IO.MemoryStream();
			for (int y = m_iHeight - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_iWidth; x++)
				{
					Color32 c = m_kPixels[y * m_iWidth + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			var idat = new System.IO.MemoryStream();
			using (var z = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionLevel.Optimal, true))
				raw.WriteTo(z);

			var png = new System.IO.MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteInt32BE(ihdr, 0, m_iWidth); WriteInt32BE(ihdr, 4, m_iHeight);
			ihdr[8] = 8; ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", idat.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt32BE(byte[] data, int offset, int value)
		{
			data[offset] = (byte)(value >> 24); data[offset + 1] = (byte)(value >> 16);
			data[offset + 2] = (byte)(value >> 8); data[offset + 3] = (byte)value;
		}

		static void WriteChunk(System.IO.Stream png, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteInt32BE(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			png.Write(head, 0, 8);
			png.Write(data, 0, data.Length);
			uint crc = Crc32.Compute(data, 0, data.Length, Crc32.Compute(head, 4, 4, 0xFFFFFFFF));
			byte[] tail = new byte[4];
			WriteInt32BE(tail, 0, (int)~crc);
			png.Write(tail, 0, 4);
		}
	}

	public sealed class RenderTexture : Texture
	{
		public RenderTexture() { }
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }

		public static RenderTexture active { get; set; }
	}

	public sealed class Font : Object
	{
		public Font() { }
	}

	public sealed class Mesh : Object
	{
		public Mesh() { }

		public int subMeshCount { get; set; } = 1;

		// Geometry is not kept (nothing is drawn): the sub-mesh count is what the parts give.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			subMeshCount = mergeSubMeshes ? 1 : combine.Length;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}
}
