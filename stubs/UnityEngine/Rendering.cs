// Stand-in for Unity's rendering types. Nothing is drawn: a sprite is a blank placeholder with a name
// and a size, renderers only keep what they are given and report bounds, and the camera is an
// orthographic one that converts between screen, viewport and world points.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public int width { get; private set; }

		public int height { get; private set; }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Reads the size from a PNG's header, as decoding it would set it.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only a PNG header is read here, for its size. Unity's LoadImage also decodes the
			// pixels and accepts JPG data.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			return true;
		}

		/// <summary>A PNG of the texture: width by height transparent pixels.</summary>
		public byte[] EncodeToPNG()
		{
			// Always encodes fully transparent pixels, whereas Unity's EncodeToPNG encodes the
			// texture's actual contents.
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			PutBigEndian(header, 0, width);
			PutBigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(png, "IHDR", header);
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++)
					z.Write(row, 0, row.Length);
			}
			WriteChunk(png, "IDAT", pixels.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] length = new byte[4];
			PutBigEndian(length, 0, data.Length);
			png.Write(length, 0, 4);
			byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
			png.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			PutBigEndian(crc, 0, (int)Crc32.Compute(body));
			png.Write(crc, 0, 4);
		}

		private static int BigEndian(byte[] data, int at)
		{
			return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
		}

		private static void PutBigEndian(byte[] data, int at, int value)
		{
			data[at] = (byte)(value >> 24);
			data[at + 1] = (byte)(value >> 16);
			data[at + 2] = (byte)(value >> 8);
			data[at + 3] = (byte)value;
		}
	}

	internal static class Crc32
	{
		private static readonly uint[] _table = Enumerable.Range(0, 256).Select(n =>
		{
			uint c = (uint)n;
			for (int k = 0; k < 8; k++)
				c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
			return c;
		}).ToArray();

		internal static uint Compute(byte[] data)
		{
			uint c = 0xFFFFFFFFu;
			foreach (byte b in data)
				c = _table[(c ^ b) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFFu;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		public float pixelsPerUnit { get; private set; }

		private Vector2 _pivot;

		/// <summary>The sprite's own bounds in its local units, around its pivot.</summary>
		public Bounds bounds
		{
			get
			{
				Vector2 size = rect.size / pixelsPerUnit;
				return new Bounds(new Vector3((0.5f - _pivot.x) * size.x, (0.5f - _pivot.y) * size.y), size);
			}
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, _pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		/// <summary>The sprite's rectangle scaled, turned and moved with the transform, as an
		/// axis-aligned box.</summary>
		public override Bounds bounds
		{
			get
			{
				if (sprite == null)
					return base.bounds;
				Bounds local = sprite.bounds;
				Bounds result = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				result.Encapsulate(transform.TransformPoint(new Vector3(local.max.x, local.min.y)));
				result.Encapsulate(transform.TransformPoint(new Vector3(local.min.x, local.max.y)));
				result.Encapsulate(transform.TransformPoint(new Vector3(local.max.x, local.max.y)));
				return result;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 1f;
		[NonSerialized] private float _startTime = Time.time;

		/// <summary>Seconds the system has been playing.</summary>
		public float time { get { return Time.time - _startTime; } }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }

		public bool Play()
		{
			// isPlaying stays true from here on, while in Unity it turns false when the clip ends.
			isPlaying = true;
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get { return Engine.LiveComponents(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
		}

		public int pixelWidth { get { return Engine.screenWidth; } }

		public int pixelHeight { get { return Engine.screenHeight; } }

		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			// The camera is treated as orthographic and its rotation is ignored. Unity applies
			// both the projection and the camera's rotation.
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (position.x - 0.5f) * 2f * orthographicSize * aspect, eye.y + (position.y - 0.5f) * 2f * orthographicSize, eye.z + position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(((position.x - eye.x) / (2f * orthographicSize * aspect) + 0.5f) * pixelWidth, ((position.y - eye.y) / (2f * orthographicSize) + 0.5f) * pixelHeight, position.z - eye.z);
		}
	}

	public static class GUI
	{
		/// <summary>True on the frame a click is released inside the rectangle (GUI rectangles count y
		/// down from the top of the screen).</summary>
		public static bool Button(Rect position, string text)
		{
			// Nothing is drawn, and the result comes from mouse-up at the click point rather than
			// Unity's GUI event handling.
			Vector3 mouse = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(mouse.x, Engine.screenHeight - mouse.y));
		}
	}
}
