// Stands in for the engine's services: raycasts, touch input that the player sets, time, saved values and level loads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Physics {
		// The nearest enabled collider of the scene along the ray.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (BoxCollider c in Object.FindObjectsOfType(typeof(BoxCollider)))
				if (c.enabled && c.Hit(ray, out float d) && d < nearest) {
					nearest = d;
					hit.collider = c;
					hit.point = ray.origin + ray.direction * d;
				}
			return hit.collider;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public enum KeyCode { None, Escape }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	// What the screen and keys give this frame, as the player sets it.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static bool mouseButtonDown;
		public static Vector3 mousePosition;
		public static KeyCode keyDown;
		public static int touchCount => touches.Length;
		// Past touchCount this throws, as the engine does.
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
		public static bool GetKeyDown(KeyCode key) => key == keyDown;
	}

	public static class Time {
		public static float deltaTime = 0.02f;
	}

	// Values kept in a small file, key=value a line; PLAYERPREFS names another file.
	public static class PlayerPrefs {
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

		static Dictionary<string, string> Read() => File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		public static void SetInt(string key, int value) {
			Dictionary<string, string> values = Read();
			values[key] = value.ToString();
			File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {
		// The player loads this level after the frame.
		public static int levelToLoad = -1;
		public static void LoadLevel(int index) { levelToLoad = index; }
	}
}
