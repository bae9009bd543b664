// Stand-in for the Unity engine (Unity 4 API): cameras, renderers, text, sound, animation, particles, bodies and colliders.
// Nothing is drawn or heard; what the scripts set is kept so it can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);

		// the camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.All<Camera>())
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public float aspect { get { Rect r = pixelRect; return r.width / r.height; } }

		float TanHalfFov { get { return Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect r = pixelRect;
			float nx = (position.x - r.x) / r.width * 2f - 1f;
			float ny = (position.y - r.y) / r.height * 2f - 1f;
			if (orthographic)
				return new Ray(transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0), transform.forward);
			return new Ray(transform.position, transform.rotation * new Vector3(nx * TanHalfFov * aspect, ny * TanHalfFov, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx, ny;
			if (orthographic)
			{
				nx = local.x / (orthographicSize * aspect);
				ny = local.y / orthographicSize;
			}
			else
			{
				nx = local.x / (local.z * TanHalfFov * aspect);
				ny = local.y / (local.z * TanHalfFov);
			}
			Rect r = pixelRect;
			return new Vector3(r.x + (nx + 1f) * 0.5f * r.width, r.y + (ny + 1f) * 0.5f * r.height, local.z);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		/// <summary>
		/// Returns the stored instance (a new default one on first read); Unity clones a shared
		/// material for this renderer.
		/// </summary>
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;
		public bool loop;
		bool playing;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Stays true until Stop even for a non-looping clip, which in Unity ends and turns it
		/// false.
		/// </summary>
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public sealed class Animation : Behaviour
	{
		string current;
		public void CrossFade(string animation) { current = animation; }
		/// <summary>
		/// Returns nothing, where Unity's Play returns a bool; no clip ever ends, so IsPlaying
		/// holds for this name until another is set.
		/// </summary>
		public void Play(string animation) { current = animation; }
		public bool IsPlaying(string name) { return current == name; }
	}

	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float rotation;
			public float size;
			public float lifetime;
			public Color32 color;
		}

		List<Particle> particles = new List<Particle>();
		bool playing;

		public int maxParticles = 1000;

		public bool isPlaying { get { return playing; } }
		public int particleCount { get { return particles.Count; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		// emits no more than the system can hold
		public void Emit(int count)
		{
			// Particles take fixed values, not the system's start settings as in Unity, and never
			// age, so the count drops only through SetParticles.
			for (int i = 0; i < count && particles.Count < maxParticles; i++)
				particles.Add(new Particle { position = transform.position, size = 1f, lifetime = 1f, color = Color.white });
		}
		public int GetParticles(Particle[] output)
		{
			int n = Math.Min(output.Length, particles.Count);
			particles.CopyTo(0, output, 0, n);
			return n;
		}
		public void SetParticles(Particle[] input, int size)
		{
			particles = new List<Particle>(input);
			if (size < particles.Count) particles.RemoveRange(size, particles.Count - size);
		}
	}

	// moved by its velocity at each fixed step; drag slows it as in Unity
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;

		/// <summary>
		/// Mass is ignored, and Impulse is scaled by fixedDeltaTime like Force, whereas Unity adds
		/// an impulse divided by mass with no step factor.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime; }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }
		public void AddRelativeForce(Vector3 force) { AddRelativeForce(force, ForceMode.Force); }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// distance along the ray to where it enters this collider grown by radius, or -1
		internal abstract float Intersect(Ray ray, float radius);
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override float Intersect(Ray ray, float radius)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(Math.Abs(size.x * s.x) / 2 + radius, Math.Abs(size.y * s.y) / 2 + radius, Math.Abs(size.z * s.z) / 2 + radius);
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] h = { half.x, half.y, half.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (Math.Abs(o[i]) > h[i]) return -1;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return -1;
			}
			return tMin >= 0 ? tMin : -1;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override float Intersect(Ray ray, float castRadius)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) + castRadius;
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(oc, ray.direction);
			float c = oc.sqrMagnitude - r * r;
			float disc = b * b - c;
			if (disc < 0) return -1;
			float t = -b - (float)Math.Sqrt(disc);
			return t >= 0 ? t : -1;
		}
	}
}
