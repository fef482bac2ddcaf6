// A stand-in for the Unity engine: bodies, sphere colliders, rays and the camera. No gravity,
// joints or contact response.
using System;

namespace UnityEngine {
	public enum ForceMode { Force, Impulse }
	public enum CollisionDetectionMode { Discrete, ContinuousDynamic }

	public class Rigidbody : Component {
		public float mass = 1f, drag, angularDrag;
		public bool isKinematic;
		public Vector3 velocity;
		public CollisionDetectionMode collisionDetectionMode;
		/// <summary>
		/// Both modes add force / mass to velocity at once here; Unity spreads ForceMode.Force over
		/// the physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) {
			if (!isKinematic) velocity += force / mass;
		}
	}

	public class Collider : Behaviour {
		public bool isTrigger;
	}
	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal Vector3 Center => transform.position + transform.rotation * center;
	}
	public class CharacterController : Collider { }
	public class Joint : Component {
		public bool enablePreprocessing = true;
	}
	public class CharacterJoint : Joint {
		public bool enableProjection;
	}
	public class ConfigurableJoint : Joint { }

	public class Collision {
		public Collider collider;
		public Vector3 relativeVelocity;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 normal;
		public float distance;
		/// <summary>
		/// Looks only on the collider's own object; Unity gives the attached Rigidbody, which can
		/// be on a parent.
		/// </summary>
		public Rigidbody rigidbody => collider.GetComponent<Rigidbody>();
	}

	public static class Physics {
		/// <summary>The nearest enabled sphere that the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit { distance = maxDistance };
			foreach (SphereCollider c in Engine.Colliders()) {
				Vector3 toCenter = c.Center - ray.origin;
				float along = Vector3.Dot(toCenter, ray.direction);
				float off = toCenter.sqrMagnitude - along * along, r2 = c.radius * c.radius;
				if (off > r2) continue;
				float t = along - MathF.Sqrt(r2 - off);
				if (t < 0 || t >= hitInfo.distance) continue;
				Vector3 point = ray.origin + ray.direction * t;
				hitInfo = new RaycastHit { collider = c, distance = t, normal = (point - c.Center).normalized };
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public int pixelWidth = 800, pixelHeight = 480;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
		/// <summary>A perspective ray through a screen point, (0, 0) at the bottom left.</summary>
		public Ray ScreenPointToRay(Vector3 position) {
			float h = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 d = new Vector3((2 * position.x / pixelWidth - 1) * h * pixelWidth / pixelHeight, (2 * position.y / pixelHeight - 1) * h, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}
}
