// Stand-in for the Unity engine: the little physics the game's scripts use (box colliders along the
// axes, rigidbodies, rays, box casts and checks, trigger messages) and the camera's rays. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public class Collider : Component
	{
		public bool isTrigger;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				// The box stays aligned with the world axes and ignores rotation, while Unity's
				// BoxCollider turns with its transform.
				Vector3 scale = transform.lossyScale, extent = Vector3.Scale(size, scale);
				return new Bounds(transform.position + Vector3.Scale(center, scale), new Vector3(Mathf.Abs(extent.x), Mathf.Abs(extent.y), Mathf.Abs(extent.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 position { get => transform.position; set => transform.position = value; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders(int layerMask) => Player.objects
			.Where(g => g && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
			.SelectMany(g => g.components.OfType<Collider>()).Where(c => c).ToList();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
			Cast(ray.origin, ray.direction, Vector3.zero, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

		/// <summary>
		/// The orientation argument is ignored here, whereas Unity sweeps the box rotated by it.
		/// </summary>
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask) =>
			Cast(center, direction, halfExtents, out _, maxDistance, layerMask);

		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask) =>
			Cast(center, direction, halfExtents, out hitInfo, maxDistance, layerMask);

		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
			Colliders(layerMask).Any(c => Overlap(c.bounds, new Bounds(center, halfExtents * 2)));

		// A box (or a point) swept along the direction: the nearest collider it enters, not one it starts in.
		static bool Cast(Vector3 origin, Vector3 direction, Vector3 halfExtents, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			direction = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 min = c.bounds.min - halfExtents, max = c.bounds.max + halfExtents;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(direction[i]) < 1e-7f)
					{
						if (origin[i] < min[i] || origin[i] > max[i]) enter = float.PositiveInfinity;
						continue;
					}
					float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
					enter = System.Math.Max(enter, System.Math.Min(t1, t2));
					exit = System.Math.Min(exit, System.Math.Max(t1, t2));
				}
				if (enter > exit || enter < 0 || enter > maxDistance) continue;
				maxDistance = enter;
				found = true;
				hitInfo = new RaycastHit { transform = c.transform, point = origin + direction * enter };
			}
			return found;
		}

		static bool Overlap(Bounds a, Bounds b) =>
			a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

		// Each fixed step: OnTriggerEnter when a rigidbody's collider starts to overlap another, with one
		// of the two a trigger, and OnTriggerStay while they do; sent to the rigidbody's scripts.
		internal static void Step()
		{
			var now = new HashSet<(Collider, Collider)>();
			List<Collider> all = Colliders(~0);
			foreach (Collider a in all.Where(c => c.GetComponent<Rigidbody>()))
				foreach (Collider b in all)
				{
					if (b.gameObject == a.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a.bounds, b.bounds)) continue;
					now.Add((a, b));
					// Only the rigidbody's object gets the message and OnTriggerExit is never
					// sent; Unity messages both objects and sends OnTriggerExit when they part.
					a.gameObject.SendMessage(touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				}
			touching = now;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

		float Tangent => (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		float Aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 position)
		{
			var local = new Vector3((2 * position.x / Screen.width - 1) * Tangent * Aspect, (2 * position.y / Screen.height - 1) * Tangent, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (local.z * Tangent * Aspect) + 1) / 2 * Screen.width, (local.y / (local.z * Tangent) + 1) / 2 * Screen.height, local.z);
		}
	}
}
