// Stand-in for the Unity engine's built-in components (Renderer, colliders, Camera, audio, particles,
// NavMeshAgent, GUIText), written for this project (not Unity's source). Nothing is drawn, heard or
// simulated; each keeps the values the code sets and reads back.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mMaterial;

		public bool enabled = true;

		// The renderer's own material instance.
		public Material material
		{
			get
			{
				if (mMaterial == null) mMaterial = new Material();
				return mMaterial;
			}
		}

		public Material[] materials
		{
			get { return new Material[] { material }; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		// Hits the collider's world box.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!enabled || !bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
			hitInfo.mDistance = d;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); }
		}
	}

	public class MeshCollider : Collider
	{
	}

	// A camera at its transform looking along its z axis with a perspective of fieldOfView (vertical)
	// over the screen; the screen z of a point is its depth in front of the camera.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Color backgroundColor;

		// The first enabled camera on an active object tagged MainCamera. The scenes are not written,
		// so without one a placeholder "Main Camera" stands for the scene's.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Scene.objects.ToArray())
				{
					if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera cam = go.FindComponent(typeof(Camera)) as Camera;
					if (cam != null && cam.enabled) return cam;
				}
				GameObject ph = new GameObject("Main Camera");
				ph.isPlaceholder = true;
				ph.tag = "MainCamera";
				return ph.AddComponent<Camera>();
			}
		}

		float HalfHeightAt(float depth)
		{
			if (Math.Abs(depth) < 1e-5f) depth = depth < 0f ? -1e-5f : 1e-5f;
			return depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		static float Aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Rotate(Quaternion.Inverse(transform.rotation), position - transform.position);
			float h = HalfHeightAt(local.z);
			return new Vector3(local.x / (2f * h * Aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeightAt(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * Aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + Quaternion.Rotate(transform.rotation, local);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 from = transform.position;
			Vector3 to = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(from, to - from);
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom,
	}

	// No sound is made; a source with a clip plays from Play until Stop.
	public class AudioSource : Behaviour
	{
		bool mPlaying;

		public AudioClip clip;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;
		public int priority = 128;

		public bool isPlaying
		{
			get { return mPlaying && clip != null; }
		}

		public void Play()
		{
			mPlaying = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
			mPlaying = false;
		}
	}

	// No particles are emitted here, so there are never any alive.
	public class ParticleSystem : Component
	{
		public int particleCount
		{
			get { return 0; }
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	// Walks straight to its destination at speed (there is no navigation mesh), turning at most
	// angularSpeed degrees a second towards the way it goes.
	public class NavMeshAgent : Behaviour
	{
		Vector3 mDestination;
		bool mHasDestination;

		public float speed = 3.5f;
		public float angularSpeed = 120f;

		public Vector3 destination
		{
			get { return mHasDestination ? mDestination : transform.position; }
		}

		public bool SetDestination(Vector3 target)
		{
			mDestination = target;
			mHasDestination = true;
			return true;
		}

		internal void Move(float dt)
		{
			if (!mHasDestination) return;
			Transform t = transform;
			Vector3 pos = t.position;
			Vector3 to = mDestination - pos;
			float dist = to.magnitude;
			float step = speed * dt;
			t.position = dist <= step ? mDestination : pos + to * (step / dist);

			Vector3 flat = new Vector3(to.x, 0f, to.z);
			if (flat.sqrMagnitude < 1e-8f) return;
			Quaternion from = t.rotation;
			Quaternion goal = Quaternion.LookRotation(flat);
			float dot = Math.Min(1f, Math.Abs(from.x * goal.x + from.y * goal.y + from.z * goal.z + from.w * goal.w));
			float angle = (float)(2.0 * Math.Acos(dot) * 180.0 / Math.PI);
			float turn = angularSpeed * dt;
			t.rotation = angle <= turn ? goal : Quaternion.Lerp(from, goal, turn / angle);
		}
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Vector2 pixelOffset;
	}
}
