// Stands in for the engine's objects: the scene's game objects, their components and transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;
		bool destroyed;

		// As in the engine, a destroyed object equals null and tests false.
		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		// A game object goes with its components and its children.
		public static void Destroy(Object o) {
			o.destroyed = true;
			if (o is GameObject g) {
				GameObject.scene.Remove(g);
				g.components.ForEach(c => c.destroyed = true);
				GameObject.scene.FindAll(c => ReferenceEquals(c.transform.parent, g.transform)).ForEach(Destroy);
			}
		}

		// The copy is a scene object with its own copy of each component.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject g = (GameObject)original, copy = new GameObject(g.name + "(Clone)") { tag = g.tag };
			foreach (Component c in g.components)
				if (!(c is Transform)) copy.components.Add(c.Clone(copy));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Component> found = new List<Component>();
			foreach (GameObject g in GameObject.scene) found.AddRange(g.components.FindAll(type.IsInstanceOfType));
			Array typed = Array.CreateInstance(type, found.Count);
			Array.Copy(found.ToArray(), typed, found.Count);
			return (Object[])typed;
		}
	}

	public class GameObject : Object {
		// The loaded scene; a piece template taken out of it is seen by no find, raycast or physics step.
		public static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}
		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public Camera camera => GetComponent<Camera>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public static GameObject FindGameObjectWithTag(string tag) => scene.Find(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Camera camera => gameObject.camera;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public GUITexture guiTexture => gameObject.guiTexture;
		internal virtual Component Clone(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	// Position and rotation are kept relative to the parent, so a child rides it.
	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}
		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 forward => rotation * Vector3.forward;
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
		// Turns the forward axis to the target with no roll, as with the world's up.
		public void LookAt(Vector3 target) {
			Vector3 d = (target - position).normalized;
			rotation = Quaternion.Euler(-MathF.Asin(d.y) * 180f / MathF.PI, MathF.Atan2(d.x, d.z) * 180f / MathF.PI, 0f);
		}
	}
}
