// What the editor and the asset files gave the scenes, in code: blank placeholder art and clips, and
// small helpers to create objects and wire them as the editor would.
using UnityEngine;

namespace Example
{
	public static class Kit
	{
		public const float PixelsPerUnit = 100f;

		/// <summary>A blank placeholder sprite of that size in world units, centred.</summary>
		public static Sprite Sprite(string name, float width = 1f, float height = 1f)
		{
			Texture2D texture = new Texture2D(Mathf.Max(1, Mathf.RoundToInt(width * PixelsPerUnit)), Mathf.Max(1, Mathf.RoundToInt(height * PixelsPerUnit)));
			texture.name = name;
			Sprite sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), PixelsPerUnit);
			sprite.name = name;
			return sprite;
		}

		/// <summary>A silent clip of that length.</summary>
		public static AudioClip Clip(string name, float seconds = 1f)
		{
			return AudioClip.Create(name, Mathf.RoundToInt(seconds * 44100), 1, 44100, false);
		}

		public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent);
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		/// <summary>An object showing a sprite of its own name and that size.</summary>
		public static SpriteRenderer Image(string name, Transform parent = null, float x = 0f, float y = 0f, float width = 1f, float height = 1f)
		{
			SpriteRenderer renderer = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
			renderer.sprite = Sprite(name, width, height);
			return renderer;
		}

		public static TextMesh Text(string name, Transform parent = null, float x = 0f, float y = 0f, string text = "")
		{
			TextMesh mesh = Obj(name, parent, x, y).AddComponent<TextMesh>();
			mesh.text = text;
			return mesh;
		}

		/// <summary>A touchable button: a sprite, a collider of the sprite's size and the button script,
		/// with a pressed image of its own.</summary>
		public static T Button<T>(string name, Transform parent = null, float x = 0f, float y = 0f, float width = 1f, float height = 1f) where T : UIButton, new()
		{
			SpriteRenderer renderer = Image(name, parent, x, y, width, height);
			renderer.gameObject.AddComponent<Collider2D>();
			T button = renderer.gameObject.AddComponent<T>();
			button.originalImage = renderer.sprite;
			button.alternateImage = Sprite(name + " pressed", width, height);
			return button;
		}

		public static AudioSource Audio(string name, Transform parent = null, float seconds = 1f, bool loop = false)
		{
			AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
			source.clip = Clip(name, seconds);
			source.loop = loop;
			return source;
		}

		public static Camera Camera(string name, float orthographicSize, float x = 0f, float y = 0f, bool main = false)
		{
			GameObject go = Obj(name, null, x, y, -10f);
			if (main)
				go.tag = "MainCamera";
			Camera camera = go.AddComponent<Camera>();
			camera.orthographicSize = orthographicSize;
			return camera;
		}

		/// <summary>Makes a prefab of an object built here: it stays out of the scene and only its copies
		/// run.</summary>
		public static GameObject Prefab(GameObject go)
		{
			return Engine.Asset(go);
		}
	}
}
