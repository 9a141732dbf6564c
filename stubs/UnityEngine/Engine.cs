// Stands in for the Unity engine: physics, camera, rendering, input, time, screen and the attributes, done plainly.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Bounds {
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}

		public Vector3 min => center - size / 2;
		public Vector3 max => center + size / 2;

		public bool Intersects(Bounds other) {
			for(int i = 0; i < 3; i++) {
				if(min[i] > other.max[i] || max[i] < other.min[i]) {
					return false;
				}
			}
			return true;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
	}

	/// <summary>
	/// bounds scales by the object's own localScale only, not by its parents', unlike Unity, whose
	/// collider bounds are in world space.
	/// </summary>
	public class BoxCollider : Component {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// Turns are left out: the box stays lined up with the world.
		public Bounds bounds => new Bounds(transform.position + center, Vector3.Scale(size, transform.localScale));
	}

	public static class Physics {
		// The nearest hit on the box colliders of the active objects on the mask's layers.
		public static bool Raycast(Ray ray, out RaycastHit hit, float max_distance, int layer_mask) {
			// near starts at 0, so a box around the ray's origin is hit at distance 0, unlike
			// Unity, where a raycast misses a collider it starts inside.
			hit = new RaycastHit { distance = max_distance };
			bool found = false;
			foreach(GameObject obj in Engine.Active().Where(o => (layer_mask >> o.layer & 1) != 0)) {
				foreach(BoxCollider box in obj.components.OfType<BoxCollider>().Where(b => b.enabled)) {
					float near = 0, far = max_distance;
					Bounds b = box.bounds;
					for(int i = 0; i < 3; i++) {
						float t1 = (b.min[i] - ray.origin[i]) / ray.direction[i];
						float t2 = (b.max[i] - ray.origin[i]) / ray.direction[i];
						near = Math.Max(near, Math.Min(t1, t2));
						far = Math.Min(far, Math.Max(t1, t2));
					}
					if(near <= far && near < hit.distance) {
						hit.distance = near;
						hit.point = ray.origin + ray.direction * near;
						found = true;
					}
				}
			}
			return found;
		}
	}

	public class CharacterController : Component {
		public float height = 2;
		public bool isGrounded = false;

		// A fall stops on the floor at y = 0, the controller's foot half its height below its centre.
		public void Move(Vector3 motion) {
			Vector3 next = transform.position + motion;
			isGrounded = next.y <= height / 2;
			if(isGrounded) {
				next.y = height / 2;
			}
			transform.position = next;
		}
	}

	// An orthographic camera.
	public class Camera : Component {
		public float orthographicSize = 5;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Ray ViewportPointToRay(Vector3 v) {
			Vector3 offset = new Vector3((v.x - 0.5f) * 2 * orthographicSize * Screen.width / Screen.height, (v.y - 0.5f) * 2 * orthographicSize, 0);
			return new Ray(transform.position + transform.rotation * offset, transform.forward);
		}
	}

	public class Material : Object {
		public Color color = Color.white;

		public Material(string name) {
			this.name = name;
		}
	}

	public class Renderer : Component {
		public Material[] sharedMaterials = new Material[0];
		Material[] instances;

		// This renderer's own copies, made on first use.
		public Material[] materials {
			get => instances ??= Copies(sharedMaterials, " (Instance)");
			set => instances = value;
		}

		static Material[] Copies(Material[] from, string suffix) => from?.Select(m => new Material(m.name + suffix) { color = m.color }).ToArray();
		internal override Component CopyTo(GameObject owner) {
			Renderer copy = (Renderer) base.CopyTo(owner);
			copy.instances = Copies(instances, "");
			return copy;
		}
	}

	public class SkinnedMeshRenderer : Renderer {
		/// <summary>
		/// Always three weights whatever the mesh, unlike Unity, where the count comes from the
		/// mesh's blend shapes.
		/// </summary>
		public float[] blend_shapes = new float[3];

		public void SetBlendShapeWeight(int index, float weight) {
			blend_shapes[index] = weight;
		}
		public float GetBlendShapeWeight(int index) => blend_shapes[index];

		internal override Component CopyTo(GameObject owner) {
			SkinnedMeshRenderer copy = (SkinnedMeshRenderer) base.CopyTo(owner);
			copy.blend_shapes = (float[]) blend_shapes.Clone();
			return copy;
		}
	}

	public class TrailRenderer : Renderer {
		public Color startColor = Color.white;
		public Color endColor = Color.white;

		// Nothing is drawn here, so there are no points to drop.
		public void Clear() {
		}
	}

	public enum KeyCode { A, D, S, W, Escape, LeftShift, RightShift, Mouse0, Mouse1 }

	public static class Input {
		// Set by the host: the keys held, and those that went down this frame.
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static Vector3 mousePosition = Vector3.zero;

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		/// <summary>
		/// Any name but Horizontal reads W and S, and the value jumps straight to -1, 0 or 1,
		/// unlike Unity, which throws on an axis that is not set up and smooths keyboard axes.
		/// </summary>
		public static float GetAxis(string axis) => axis == "Horizontal" ? Axis(KeyCode.D, KeyCode.A) : Axis(KeyCode.W, KeyCode.S);
		static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
	}

	public static class Time {
		public static float deltaTime = 0;
		public static float timeScale = 1;
	}

	public struct Resolution {
		public int width, height, refreshRate;
	}

	public static class Screen {
		public static Resolution[] resolutions = {
			new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1600, height = 900, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 },
		};
		public static Resolution currentResolution = resolutions[2];
		public static bool fullScreen = true;

		public static int width => currentResolution.width;
		public static int height => currentResolution.height;

		public static void SetResolution(int width, int height, bool full_screen, int refresh_rate) {
			currentResolution = new Resolution { width = width, height = height, refreshRate = refresh_rate };
			fullScreen = full_screen;
		}
	}

	public static class QualitySettings {
		static int level = 2;

		public static void SetQualityLevel(int index) {
			level = index;
		}
		public static int GetQualityLevel() => level;
	}

	public static class Application {
		// Read by the host, which ends the game.
		public static bool quit_asked = false;

		public static void Quit() {
			quit_asked = true;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public class CreateAssetMenuAttribute : Attribute {
		public string fileName, menuName;
	}
	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) {
		}
	}
	public class HideInInspector : Attribute {
	}
	public class SpaceAttribute : Attribute {
	}
}
