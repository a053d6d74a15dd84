// Stand-in for the Unity engine (UnityEngine): the built-in components and assets. Physics, sound,
// animation and rendering are not rebuilt: these hold their values, and sounds print a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum CameraClearFlags { SolidColor }

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags;
		public Color backgroundColor;

		/// <summary>The camera of the first object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// A perspective camera at its transform, looking along its forward, 60 degrees high.
		private const float fieldOfView = 60f;

		/// <summary>The ray from the camera through a screen point (pixels from the bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			// The field of view is fixed at 60 degrees here, unlike Unity, which reads the
			// camera's fieldOfView property (60 by default) and also handles orthographic cameras.
			float tan = Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad), aspect = Screen.width / (float)Screen.height;
			Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		/// <summary>The screen point (pixels from the bottom left) of a world point; z is its depth.</summary>
		internal Vector3 WorldToScreenPoint(Vector3 position)
		{
			float tan = Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad), aspect = Screen.width / (float)Screen.height;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (local.z * tan * aspect) + 1) / 2 * Screen.width, (local.y / (local.z * tan) + 1) / 2 * Screen.height, local.z);
		}
	}

	public struct Ray
	{
		internal Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
		internal float distance;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest BoxCollider of an active object that the ray meets; the box is the object's position
		/// and center, plus or minus size times scale over two.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (GameObject go in EngineHost.AllObjects())
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.activeInHierarchy) continue;
				// The box ignores rotation and the parents' scale, unlike Unity, whose colliders
				// turn with the object and use its world scale; only BoxColliders count here. A
				// ray that starts inside a box hits it at distance 0 here, while Unity's Raycast
				// does not report colliders that contain the ray's origin.
				Vector3 center = go.transform.position + box.center, s = go.transform.localScale;
				Vector3 half = new Vector3(box.size.x * s.x, box.size.y * s.y, box.size.z * s.z) / 2;
				float near = 0f, far = float.MaxValue;
				for (int axis = 0; axis < 3 && near <= far; axis++)
				{
					float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis), c = Axis(center, axis), h = Axis(half, axis);
					if (Mathf.Abs(d) < 1e-6f) { if (o < c - h || o > c + h) far = -1f; continue; }
					float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && (hitInfo.transform == null || near < hitInfo.distance))
					hitInfo = new RaycastHit { transform = go.transform, distance = near };
			}
			return hitInfo.transform != null;
		}
		private static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	[Flags]
	public enum CollisionFlags { None = 0, CollidedBelow = 4 }

	/// <summary>Moves over a flat floor at y = 0 and says CollidedBelow while it stands on it.</summary>
	public class CharacterController : Collider
	{
		public Vector3 velocity { get; private set; }

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 from = transform.position;
			Vector3 to = from + motion;
			CollisionFlags flags = CollisionFlags.None;
			// Only the plane y = 0 stops the motion here, unlike Unity's CharacterController,
			// which collides with the colliders in the scene.
			if (to.y <= 0f) { to.y = 0f; flags = CollisionFlags.CollidedBelow; }
			transform.position = to;
			velocity = Time.deltaTime > 0f ? (to - from) / Time.deltaTime : Vector3.zero;
			return flags;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public ContactPoint[] contacts { get; private set; }
		internal Collision(GameObject other)
		{
			contacts = new ContactPoint[] { new ContactPoint { point = other.transform.position, otherCollider = other.GetComponent<Collider>() } };
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		/// <summary>
		/// Velocity changes by the full force / mass at once here, unlike Unity, whose default
		/// ForceMode.Force adds force * Time.fixedDeltaTime / mass.
		/// </summary>
		public void AddForce(Vector3 force) { velocity = velocity + force / mass; }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class AnimationState
	{
		public float speed = 1f;
		public float length;
	}

	/// <summary>Holds states by clip name; playing a new clip prints a line.</summary>
	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public string playing { get; private set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { length = clip.length };
			if (this.clip == null) this.clip = clip;
		}
		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			if (!states.ContainsKey(animation)) return false;
			if (playing != animation) Console.WriteLine("[animation] " + name + ": " + animation);
			playing = animation;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { playing = null; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;

		public void Play()
		{
			Console.WriteLine("[sound] " + name + " plays " + (clip != null ? clip.name : "nothing"));
		}
		public void Stop()
		{
			Console.WriteLine("[sound] " + name + " stops");
		}
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Console.WriteLine("[sound] " + (clip != null ? clip.name : "nothing") + " at " + position);
		}
	}

	public class Light : Behaviour
	{
		public float range = 10f;
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class TrailRenderer : Renderer { }

	/// <summary>A screen image placed in viewport units by its transform, grown by its pixel inset.</summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		/// <summary>The rect on the screen, from the bottom left.</summary>
		internal Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y,
				w + pixelInset.width, h + pixelInset.height);
		}
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class Font : Object { }

	public class Texture : Object { }

	public enum TextureFormat { RGBA32, RGB24 }

	public class Texture2D : Texture
	{
		private int width, height;
		private bool alpha;
		private Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			alpha = format == TextureFormat.RGBA32;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}
		public void Apply() { }
		/// <summary>Nothing is rendered here, so the screen reads as black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		public byte[] EncodeToPNG()
		{
			int channels = alpha ? 4 : 3;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						Color c = pixels[y * width + x];
						z.WriteByte(ToByte(c.r)); z.WriteByte(ToByte(c.g)); z.WriteByte(ToByte(c.b));
						if (alpha) z.WriteByte(ToByte(c.a));
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			PutInt(header, 0, width); PutInt(header, 4, height);
			header[8] = 8; header[9] = (byte)(channels == 4 ? 6 : 2);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		private static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp(f, 0f, 1f) * 255f); }
		private static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		private static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			PutInt(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			PutInt(b, 8 + data.Length, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor;
		public static float fogDensity = 0.01f;
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}
}
