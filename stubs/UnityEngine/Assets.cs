// Stand-in for the Unity engine's assets and what draws or plays them (textures, materials, fonts,
// clips, text assets, Resources, asset bundles, renderers, audio sources, cameras, colliders and
// Physics.Raycast). Art is blank; a PNG or text file shipped under Resources/ is read for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels = new Color[0];
		public Texture2D() { }
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>Decodes a PNG (or any image System.Drawing reads) into the texture's pixels.</summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				using (var stream = new MemoryStream(data))
				using (var bitmap = new System.Drawing.Bitmap(stream))
				{
					width = bitmap.Width;
					height = bitmap.Height;
					pixels = new Color[width * height];
					for (int y = 0; y < height; y++)
						for (int x = 0; x < width; x++)
						{
							System.Drawing.Color c = bitmap.GetPixel(x, height - 1 - y);
							pixels[y * width + x] = new Color(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f);
						}
				}
				return true;
			}
			catch (ArgumentException) { return false; }
		}

		/// <summary>The pixel at x, y counted from the bottom left, as the engine counts.</summary>
		public Color GetPixel(int x, int y)
		{
			if (width == 0 || height == 0) return Color.clear;
			// Coordinates outside the texture are always clamped in this stub, while Unity clamps
			// or repeats them by the texture's wrap mode.
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
		/// <summary>
		/// Always true in this stub, unlike Unity, where a texture not marked readable reports
		/// false.
		/// </summary>
		public bool isReadable { get { return true; } }
		/// <summary>
		/// An empty body in this stub; in Unity, Apply uploads the changed pixels to the graphics
		/// card.
		/// </summary>
		public void Apply(bool updateMipmaps = true) { }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Color color { get; set; }
	}

	public class Font : Object { }
	public class Sprite : Object { }

	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public class TextAsset : Object
	{
		internal string content = string.Empty;
		internal byte[] data = new byte[0];
		public string text { get { return content; } }
		public byte[] bytes { get { return data; } }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; }
		public Material material { get; set; }
		/// <summary>
		/// material and sharedMaterial are one value in this stub, whereas in Unity reading
		/// material gives the renderer its own copy.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] sharedMaterials { get { return material == null ? new Material[0] : new[] { material }; } }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; }
	}

	/// <summary>The engine's old particle system: its energy range only, nothing is drawn.</summary>
	public class ParticleEmitter : Component
	{
		public float minEnergy { get; set; }
		public float maxEnergy { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause in this stub, since nothing plays; in Unity it
		/// turns false when a clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	/// <summary>Files shipped under Resources/ (RESOURCES_PATH, or the first Resources folder above the program), else blank assets.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		static string Root()
		{
			string root = Environment.GetEnvironmentVariable("RESOURCES_PATH");
			if (!string.IsNullOrEmpty(root)) return root;
			foreach (string start in new[] { Environment.CurrentDirectory, AppDomain.CurrentDomain.BaseDirectory })
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
					if (Directory.Exists(Path.Combine(dir.FullName, "Resources"))) return Path.Combine(dir.FullName, "Resources");
			return null;
		}

		static Object FromFile(string path, Type type)
		{
			string root = Root();
			if (root == null) return null;
			string dir = Path.GetDirectoryName(Path.Combine(root, path));
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			if (file == null) return null;
			byte[] data = File.ReadAllBytes(file);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if ((ext == ".png" || ext == ".jpg") && type.IsAssignableFrom(typeof(Texture2D)))
			{
				var texture = new Texture2D { name = Path.GetFileNameWithoutExtension(file) };
				texture.LoadImage(data);
				return texture;
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset { name = Path.GetFileNameWithoutExtension(file), data = data, content = System.Text.Encoding.UTF8.GetString(data) };
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object found;
			if (loaded.TryGetValue(key, out found) && found) return found;
			found = FromFile(path, type);
			if (found == null)
			{
				Type blank = type == typeof(Object) ? typeof(GameObject) : type == typeof(Texture) ? typeof(Texture2D) : type;
				// A missing resource gives a blank placeholder asset in this stub, unlike Unity,
				// which returns null.
				found = Placeholders.Asset(blank, path.Substring(path.LastIndexOf('/') + 1));
			}
			loaded[key] = found;
			return found;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
		internal static void Forget() { loaded.Clear(); }
	}

	/// <summary>
	/// A downloaded bundle. The asset-server stand-in sends a bundle as text, a line per asset:
	/// "name, tab, type" for blank art of that engine type, or "name, tab, TextAsset, tab, text".
	/// </summary>
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		internal static AssetBundle FromBytes(string url, byte[] data)
		{
			var bundle = new AssetBundle { name = url.Substring(url.LastIndexOf('/') + 1) };
			foreach (string line in System.Text.Encoding.UTF8.GetString(data).Split('\n'))
			{
				string[] parts = line.TrimEnd('\r').Split(new[] { '\t' }, 3);
				if (parts.Length < 2) continue;
				Type type = EngineLoop.FindType(parts[1]);
				if (type == null || !typeof(Object).IsAssignableFrom(type)) continue;
				if (type == typeof(TextAsset))
				{
					string text = parts.Length > 2 ? parts[2].Replace("\\n", "\n") : string.Empty;
					bundle.assets[parts[0]] = new TextAsset { name = parts[0], content = text, data = System.Text.Encoding.UTF8.GetBytes(text) };
				}
				else bundle.assets[parts[0]] = Placeholders.Asset(type, parts[0]);
			}
			return bundle;
		}

		public Object mainAsset { get { return assets.Values.FirstOrDefault(); } }
		public bool Contains(string name) { return assets.ContainsKey(name); }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			Object asset;
			if (!assets.TryGetValue(name, out asset)) return null;
			if (type.IsInstanceOfType(asset)) return asset;
			var go = asset as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}
		public Object[] LoadAll() { return assets.Values.ToArray(); }
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public bool orthographic = true;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public bool isOrthoGraphic { get { return orthographic; } }

		/// <summary>The first enabled camera tagged MainCamera, else the first camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] cameras = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
				// Falls back to any enabled camera when none is tagged MainCamera, where Unity
				// returns null.
				return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			// Always projects orthographically, even when orthographic is false, unlike Unity,
			// which uses the fieldOfView perspective for such a camera.
			var local = new Vector3((v.x * 2f - 1f) * orthographicSize * Aspect, (v.y * 2f - 1f) * orthographicSize, v.z);
			return transform.TransformPoint(new Vector3(local.x / transform.lossyScale.x, local.y / transform.lossyScale.y, local.z / transform.lossyScale.z));
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Vector3.Scale(transform.InverseTransformPoint(p), transform.lossyScale);
			return new Vector3((local.x / (orthographicSize * Aspect) + 1f) / 2f, (local.y / orthographicSize + 1f) / 2f, local.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0f));
			return new Ray(origin, transform.forward);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collider : Component
	{
		bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger { get; set; }
		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0f; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>The ray against the box's world-aligned bounds (slab test).</summary>
		internal override bool Intersect(Ray ray, out float distance)
		{
			// The box's rotation is ignored in this stub, unlike Unity, which tests the rotated
			// box.
			Vector3 c = transform.TransformPoint(center);
			Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Math.Abs(half[i]), hi = c[i] + Math.Abs(half[i]);
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0f) return false;
			// A ray that starts inside the box hits it at distance zero in this stub, whereas
			// Unity's Raycast does not detect colliders the ray starts inside.
			distance = Math.Max(near, 0f);
			return true;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider col in Object.FindObjectsOfType<Collider>())
			{
				float d;
				if (!col.enabled || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
				if (!col.Intersect(ray, out d) || d > maxDistance || d >= best) continue;
				best = d;
				hit = new RaycastHit { collider = col, point = ray.GetPoint(d), distance = d };
			}
			return hit.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, -1); }
	}
}
