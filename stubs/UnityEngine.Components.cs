// Stand-in for the Unity engine (UnityEngine): renderers, materials, textures, texts, cameras,
// colliders and physics, and audio. Nothing is drawn: the components keep their values.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material("default") };
		bool instanced;

		public Material sharedMaterial { get { return sharedMaterials[0]; } set { sharedMaterials[0] = value; } }
		// The first use gives this renderer its own copies of its materials.
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					sharedMaterials = Array.ConvertAll(sharedMaterials, m => new Material(m));
					instanced = true;
				}
				return sharedMaterials;
			}
		}
		public Material material { get { return materials[0]; } }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		/// <summary>
		/// The format and mipmap arguments are ignored in this stub: every texture keeps one Color
		/// per pixel and has no mip levels, whereas Unity allocates storage in the requested
		/// format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// Copies from the active render target, which the renderer stand-in leaves blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int tx = destX + x, ty = destY + y;
					if (tx < width && ty < height) pixels[ty * width + tx] = rt == null ? Color.black : rt.background;
				}
			}
		}

		/// <summary>A real PNG of the pixels: 8-bit RGB, zlib-compressed rows.</summary>
		public byte[] EncodeToPNG()
		{
			// Only red, green and blue are written, so the alpha of an RGBA32 texture is lost
			// here, whereas Unity writes the alpha channel into the PNG for such a texture.
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					raw.WriteByte(Byte(c.r));
					raw.WriteByte(Byte(c.g));
					raw.WriteByte(Byte(c.b));
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, ~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		internal Color background = Color.black;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public enum TextAnchor { UpperLeft, MiddleCenter }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public TextAnchor anchor;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Material material = new Material("font");
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.white;
		public Texture texture;
		public Rect pixelInset;

		// The transform's x and y are viewport coordinates, and the inset is added in pixels.
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class LensFlare : Behaviour
	{
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		public float near { get { return nearClipPlane; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.tag == "MainCamera") return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// Rendering is not rebuilt: the target is left blank.
		public void Render() { }

		float Tan { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			// The ray starts at the camera's position, whereas Unity's starts on the near clip
			// plane. The z of the screen point and the camera's viewport rectangle are ignored
			// here.
			Vector3 d = new Vector3((2 * p.x / Screen.width - 1) * Tan * Aspect, (2 * p.y / Screen.height - 1) * Tan, 1);
			return new Ray(transform.position, transform.rotation * d);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			// A point at or behind the camera gives (-1, -1, depth) in this stub, whereas Unity
			// still returns a projected x and y with a negative z.
			if (l.z <= 0) return new Vector3(-1, -1, l.z);
			return new Vector3((l.x / l.z / (Tan * Aspect) + 1) * Screen.width / 2, (l.y / l.z / Tan + 1) * Screen.height / 2, l.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// Every collider is treated as a sphere around its transform's position, including
		/// colliders that are not spheres in Unity. The sphere's radius is half the largest
		/// absolute world scale, and any collider centre offset is ignored.
		/// </summary>
		internal virtual float WorldRadius { get { return 0.5f * MaxScale(); } }
		protected float MaxScale()
		{
			Vector3 s = transform.lossyScale;
			return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float WorldRadius { get { return radius * MaxScale(); } }
	}

	public static class Physics
	{
		/// <summary>
		/// The mask -1 takes colliders on every layer, whereas Unity's default mask leaves out the
		/// Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) { return SphereCast(ray, 0, out hit, float.PositiveInfinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return SphereCast(ray, 0, out hit, distance, layerMask); }

		// The nearest enabled collider on the mask's layers that the swept sphere meets.
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (Collider c in Engine.colliders)
			{
				if (!c.enabled || c.destroyed || c.gameObject.inert || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float r = c.WorldRadius + radius;
				Vector3 o = ray.origin - c.transform.position;
				float b = Vector3.Dot(o, ray.direction), q = Vector3.Dot(o, o) - r * r, disc = b * b - q;
				if (disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				// A ray or sphere that starts inside a collider hits it at distance 0 here,
				// whereas Unity's Raycast and SphereCast report no hit for such a collider.
				if (t < 0) t = q <= 0 ? 0 : -1;
				if (t < 0 || t > best) continue;
				best = t;
				hit.collider = c;
				hit.distance = t;
				// Where the swept sphere, centred on the ray at t, touches the collider.
				Vector3 centre = ray.origin + ray.direction * t;
				hit.point = centre + (c.transform.position - centre).normalized * radius;
			}
			return hit.collider != null;
		}

		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		// Trigger messages go to both objects when two enabled colliders begin to overlap and
		// one of them is a trigger; a pair whose collider an earlier message disabled gets none.
		internal static void Step()
		{
			// Neither object needs a Rigidbody in this stub, unlike Unity. Only OnTriggerEnter is
			// sent: a pair that stops overlapping leaves the set silently, and no OnTriggerStay,
			// OnTriggerExit or OnCollision messages are sent.
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			List<Collider> live = Engine.colliders.FindAll(c => c.enabled && !c.destroyed && !c.gameObject.inert);
			Vector3[] centres = new Vector3[live.Count];
			float[] radii = new float[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				centres[i] = live[i].transform.position;
				radii[i] = live[i].WorldRadius;
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					if (!live[i].isTrigger && !live[j].isTrigger) continue;
					float r = radii[i] + radii[j];
					if (Vector3.SqrMagnitude(centres[i] - centres[j]) >= r * r) continue;
					(Collider, Collider) pair = (live[i], live[j]);
					now.Add(pair);
					if (!overlaps.Contains(pair)) entered.Add(pair);
				}
			}
			overlaps = now;
			foreach ((Collider a, Collider b) in entered)
			{
				if (!a.enabled || !b.enabled) continue;
				Engine.Send(a.gameObject, "OnTriggerEnter", b);
				Engine.Send(b.gameObject, "OnTriggerEnter", a);
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	// A source plays for its clip's length; the time stops while the listener is paused.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool playOnAwake;
		float startTime = float.NegativeInfinity;

		public void Play() { startTime = clip == null ? float.NegativeInfinity : AudioListener.clock; }
		public void Stop() { startTime = float.NegativeInfinity; }
		public bool isPlaying { get { return clip != null && AudioListener.clock - startTime < clip.length / Math.Max(0.01f, Math.Abs(pitch)); } }
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
		internal static float clock;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Shader
	{
		public static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
		public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
		public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
	}

	public static class RenderSettings
	{
		public static float fogStartDistance = 0, fogEndDistance = 300;
		public static Color fogColor = Color.black;
	}
}
