// Stand-in for the Unity engine: built-in components as plain state (no drawing, sound or physics).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		/// <summary>
		/// Here isVisible can be set and stays true unless the host changes it; in Unity it is
		/// read-only and follows camera culling.
		/// </summary>
		public bool isVisible { get; set; } = true;
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public Bounds bounds { get; set; }
		public Material sharedMaterial { get; set; }

		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}

	/// <summary>Moves its transform directly; isGrounded and collisionFlags are what the host sets.</summary>
	public class CharacterController : Collider
	{
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public float slopeLimit { get; set; } = 45f;
		public bool isGrounded { get; set; }
		public CollisionFlags collisionFlags { get; set; }
		public Vector3 velocity { get; private set; }

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			return collisionFlags;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }

		/// <summary>
		/// This body does nothing, while Unity applies the force to the body and can add both
		/// linear and angular motion.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
		}
	}

	public class Collision
	{
		public Collider collider { get; set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; set; }
		public Vector3 moveDirection { get; set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindActive(typeof(Camera)))
					if (((Camera)o).CompareTag("MainCamera"))
						return (Camera)o;
				return null;
			}
		}

		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float fieldOfView { get; set; } = 60f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Orthographic mapping of world to viewport around the camera's position.</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			// Only the position offset is used: camera rotation, the orthographic flag and
			// fieldOfView are ignored, whereas Unity applies the camera's full view and
			// projection.
			Vector3 d = p - transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3(d.x / (2f * w) + 0.5f, d.y / (2f * h) + 0.5f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * aspect;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * w, c.y + (p.y / Screen.height - 0.5f) * 2f * h, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		/// <summary>
		/// This draws nothing, while Unity renders the camera's view when it is called.
		/// </summary>
		public void Render()
		{
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		/// <summary>
		/// In this stub, isPlaying changes only through Play, Stop and Pause. Unity also clears it
		/// when a non-looping clip ends, and Unity's PlayOneShot sounds the clip, whereas here it
		/// only records it.
		/// </summary>
		public bool isPlaying { get; private set; }
		/// <summary>Stand-in only: the last clip given to PlayOneShot.</summary>
		public AudioClip LastOneShot { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { LastOneShot = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { LastOneShot = clip; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public int maxParticles { get; set; } = 1000;
		public bool loop { get; set; } = true;
		/// <summary>
		/// This is a fixed one or zero, unlike Unity, which reports the number of live particles.
		/// </summary>
		public int particleCount { get { return isPlaying && enableEmission ? 1 : 0; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public class Animator : Behaviour
	{
		/// <summary>Stand-in only: the last state given to Play.</summary>
		public string CurrentState { get; private set; }

		public void Play(string stateName) { CurrentState = stateName; }
		public void Play(string stateName, int layer) { CurrentState = stateName; }
	}

	public static class QualitySettings
	{
		public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int level { get; private set; } = 3;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}

		public static int GetQualityLevel()
		{
			return level;
		}
	}
}
