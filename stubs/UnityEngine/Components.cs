// Stands in for the engine's components: renderers, text, cameras, colliders, bodies and sound.
using System;

namespace UnityEngine {
	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Behaviour {
		public Material[] materials = { new Material() };
		public Material material => materials[0];
		internal override Component Clone(GameObject owner) {
			Renderer r = (Renderer)base.Clone(owner);
			r.materials = Array.ConvertAll(materials, m => new Material { color = m.color });
			return r;
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	// A perspective camera on an 800 x 480 screen; screen points are pixels from the bottom left.
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		const float Width = 800f, Height = 480f;
		float Tan => MathF.Tan(fieldOfView * MathF.PI / 360f);

		public Ray ScreenPointToRay(Vector3 p) {
			Vector3 d = new Vector3((p.x * 2f / Width - 1f) * Tan * Width / Height, (p.y * 2f / Height - 1f) * Tan, 1f);
			return new Ray(transform.position, transform.rotation * d);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / l.z / Tan * Height / Width + 1f) * Width / 2f, (l.y / l.z / Tan + 1f) * Height / 2f, l.z);
		}
	}

	public class Collider : Behaviour {
	}

	// A box that keeps to the world's axes, centred on the object's position plus center.
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		internal bool Hit(Ray ray, out float distance) {
			Vector3 c = transform.position + center;
			float far = float.MaxValue;
			distance = 0f;
			for (int i = 0; i < 3; i++) {
				float a = (c[i] - size[i] / 2f - ray.origin[i]) / ray.direction[i], b = (c[i] + size[i] / 2f - ray.origin[i]) / ray.direction[i];
				distance = MathF.Max(distance, MathF.Min(a, b));
				far = MathF.Min(far, MathF.Max(a, b));
			}
			// As in the engine, a ray that starts inside the box does not hit it.
			return distance > 0f && distance <= far;
		}
	}

	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeAll = 126 }

	public enum ForceMode { Force, Impulse }

	// Forces change the velocity alone; the player moves a body whose position is not frozen.
	public class Rigidbody : Component {
		public float mass = 1f;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;

		public void AddForceAtPosition(Vector3 force, Vector3 position) {
			velocity += force * Time.deltaTime / mass;
		}
		// Away from a point moved down by upwardsModifier, less with distance, none past the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
			float d = Vector3.Distance(transform.position, explosionPosition);
			if (d > explosionRadius) return;
			Vector3 push = (transform.position - explosionPosition + Vector3.up * upwardsModifier).normalized * explosionForce * (1f - d / explosionRadius) / mass;
			velocity += mode == ForceMode.Impulse ? push : push * Time.deltaTime;
		}
	}

	public class AudioClip : Object {
	}

	// No sound device: playing a clip prints its name.
	public class AudioSource : Behaviour {
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("sound: " + clip.name);
		}
	}
}
