// Unity engine stand-in: physics with box colliders, the orthographic camera, screen elements
// (GUIText, GUITexture, TextMesh), renderers and materials, audio that plays nothing, text assets.
// Nothing is drawn or heard. Not the engine itself.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
	}

	/// <summary>An axis-aligned box around the object: centre and size, scaled by the world scale.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Intersect(Ray ray, out float distance)
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			Vector3 c = transform.TransformPoint(center);
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			bool inside = true;
			distance = 0;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = Get(ray.origin, axis), d = Get(ray.direction, axis);
				float min = Get(c, axis) - Math.Abs(Get(s, axis)) / 2, max = Get(c, axis) + Math.Abs(Get(s, axis)) / 2;
				inside &= o > min && o < max;
				if (Math.Abs(d) < 1e-7f)
				{
					if (o < min || o > max) return false;
					continue;
				}
				float t1 = (min - o) / d, t2 = (max - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// As Unity, a ray starting inside a collider does not hit it.
			if (inside || near > far || near < 0) return false;
			distance = near;
			return true;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			return Raycast(new Ray(origin, direction), out hit, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		/// <summary>The nearest collider of an active object within the distance and the layer mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeSelf || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (BoxCollider box in go.components.OfType<BoxCollider>())
					if (box.Intersect(ray, out float d) && d <= best)
					{
						best = d;
						hit.collider = box;
						hit.distance = d;
						hit.point = ray.origin + ray.direction * d;
					}
			}
			return hit.collider is object;
		}
	}

	/// <summary>Orthographic: a screen point moves along the camera's right and up, and the ray runs along its forward.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c is object); }
		}

		float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = transform.position + transform.right * ((p.x - Screen.width / 2f) / PixelsPerUnit)
				+ transform.up * ((p.y - Screen.height / 2f) / PixelsPerUnit);
			return new Ray(origin, transform.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(Screen.width / 2f + Vector3.Dot(d, transform.right) * PixelsPerUnit,
				Screen.height / 2f + Vector3.Dot(d, transform.up) * PixelsPerUnit, Vector3.Dot(d, transform.forward));
		}
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }

		public Material(Material source)
		{
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Material material = new Material();
	}

	/// <summary>A screen rectangle that the host sets, scaled about its centre by the object's world scale.</summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelRect;

		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 s = transform.lossyScale;
			float w = pixelRect.width * s.x, h = pixelRect.height * s.y;
			var r = new Rect(pixelRect.x + (pixelRect.width - w) / 2, pixelRect.y + (pixelRect.height - h) / 2, w, h);
			return gameObject.activeSelf && w > 0 && h > 0 && r.Contains(screenPosition);
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Plays nothing.</summary>
	public class AudioSource : Behaviour
	{
		public void Play() { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}
}
