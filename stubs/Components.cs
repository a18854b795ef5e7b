// Stand-in for the Unity engine (not the engine): the built-in components, settings, physics
// queries, input and saved prefs that the game's scripts call. No rendering, sound or simulation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Sprite : Object { }
	public class Material : Object { }

	public class Camera : Behaviour {
		public float farClipPlane = 1000f, orthographicSize = 5f;

		/// <summary>An orthographic projection with a square view, from the camera's own position and rotation.</summary>
		public Vector3 WorldToViewportPoint(Vector3 point) {
			var v = transform.rotation.Inverse(point - transform.position);
			return new Vector3(v.x / (2 * orthographicSize) + 0.5f, v.y / (2 * orthographicSize) + 0.5f, v.z);
		}
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public static class RenderSettings {
		public static Color fogColor;
		public static FogMode fogMode;
		public static float fogDensity, fogStartDistance, fogEndDistance;
	}

	public class Collider : Behaviour { }

	public enum ForceMode { Impulse }

	/// <summary>Forces change the velocity at once, as impulses on a mass of 1; nothing moves the body.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;

		public void AddRelativeForce(Vector3 force, ForceMode mode) => velocity += transform.rotation * force;

		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode) {
			var falloff = Mathf.Max(0, 1 - Vector3.Distance(transform.position, position) / radius);
			velocity += (transform.position - (position - Vector3.up * upwardsModifier)).normalized * (force * falloff);
		}
	}

	public static class Physics {
		/// <summary>
		/// Distance is measured from object positions, not from collider shapes as in Unity.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Engine.objects.Where(o => o.activeInHierarchy && Vector3.Distance(o.transform.position, position) <= radius)
				.SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled).ToArray();
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	/// <summary>Saved in a plain text file, one key=value a line.</summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string>();
					foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0]) {
						var pair = line.Split('=', 2);
						if (pair.Length == 2) prefs[pair[0].Trim()] = pair[1].Trim();
					}
				}
				return prefs;
			}
		}

		static void Save() => File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static string GetString(string key) => Prefs.TryGetValue(key, out var value) ? value : "";
		/// <summary>
		/// Here a value saved with SetString reads back through GetInt when it parses. In Unity a
		/// key keeps its type, and GetInt on a string gives the default.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out var value) ? value : defaultValue;
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		public static void SetString(string key, string value) {
			Prefs[key] = value;
			Save();
		}

		public static void DeleteAll() {
			Prefs.Clear();
			Save();
		}
	}

	public struct Touch {
		public Vector2 position, deltaPosition;
	}

	public static class Input {
		/// <summary>The fingers on the screen, set by the host.</summary>
		public static readonly List<Touch> touches = new List<Touch>();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public float fillAmount = 1f;
		public Color color = Color.white;
	}

	public class Text : Behaviour {
		public string text = "";
	}

	public class ScrollRect : Behaviour {
		public float horizontalNormalizedPosition;
		public Vector2 velocity;
		public void StopMovement() => velocity = Vector2.zero;
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
	}
}

namespace UnitySampleAssets.CrossPlatformInput {
	/// <summary>The sample assets' virtual input: on-screen buttons that the host presses.</summary>
	public static class CrossPlatformInputManager {
		static readonly HashSet<string> held = new HashSet<string>();
		public static bool GetButton(string name) => held.Contains(name);
		public static void SetButtonDown(string name) => held.Add(name);
		public static void SetButtonUp(string name) => held.Remove(name);
	}
}
