// Part of the plain stand-in for the Unity engine (see README): the built-in components the scripts use.
// Nothing is drawn and no sound is heard; each component keeps the state that the scripts read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		// A sprite is one unit square, scaled with its object.
		public Bounds bounds { get { return Engine.BoundsOf(transform); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
		public static Texture2D whiteTexture { get; } = new Texture2D(1, 1);
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
	}

	public class Animator : Behaviour
	{
		public void SetBool(string name, bool value) { }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	// Playing only records what would be heard in Engine.Played, at the volume it would have.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, isPlaying;
		public float volume = 1f;
		public void Play()
		{
			isPlaying = clip != null;
			if (isPlaying) Engine.Played.Add(clip.name + " " + (mute ? 0 : volume));
		}
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip shot, float volumeScale)
		{
			Engine.Played.Add(shot.name + " " + (mute ? 0 : volume * volumeScale));
		}
	}

	// A body moves its object each fixed step; forces are spent in that step.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, drag, angularDrag = 0.05f, mass = 1f;
		Vector2 force;
		float torque;
		public void AddForce(Vector2 f) { force += f; }
		public void AddTorque(float t) { torque += t; }
		public void Sleep() { velocity = Vector2.zero; angularVelocity = 0; force = Vector2.zero; torque = 0; }
		internal void Step(float dt)
		{
			velocity = (velocity + force / mass * dt) * (1f / (1f + dt * drag));
			angularVelocity = (angularVelocity + torque / (mass * 0.1f) * dt * Mathf.Rad2Deg) * (1f / (1f + dt * angularDrag));
			force = Vector2.zero;
			torque = 0;
			transform.position += (Vector3)(velocity * dt);
			Vector3 e = transform.eulerAngles;
			transform.eulerAngles = new Vector3(e.x, e.y, e.z + angularVelocity * dt);
		}
	}

	// Colliders are the boxes of their objects' position and scale.
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Bounds bounds { get { return Engine.BoundsOf(transform); } }
	}

	public class PolygonCollider2D : Collider2D { }

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Vector2 relativeVelocity;
		public ContactPoint2D[] contacts;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
	}

	public class Physics2D
	{
		// Counts the colliders whose boxes the segment crosses, nearest first, and fills the hits.
		public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Engine.Colliders())
			{
				float t;
				if (Engine.SegmentHits(start, end, c.bounds, out t))
					hits.Add(new RaycastHit2D { collider = c, distance = (end - start).magnitude * t });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			int count = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < count; i++) results[i] = hits[i];
			return count;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		// An orthographic camera: the screen's height spans twice orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 offset = new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
			return transform.position + transform.rotation * offset;
		}
	}
}
