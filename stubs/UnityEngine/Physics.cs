// Stand-in for the Unity engine's physics (Rigidbody, BoxCollider, Collision, Physics.Raycast) and Camera: not Unity's code.
// Colliders are boxes; the engine's fixed step (Engine.cs) reports boxes that begin to overlap.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionY = 4,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public RigidbodyConstraints constraints;
	}

	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		/// The Rigidbody on this object or the nearest above it.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (!ReferenceEquals(body, null))
					{
						return body;
					}
				}
				return null;
			}
		}

		/// The world-aligned bounds of the turned box.
		void bounds(out Vector3 mid, out Vector3 half)
		{
			Quaternion rot = transform.rotation;
			Vector3 s = Vector3.scale(transform.lossyScale, size) * 0.5f;
			mid = transform.position + rot * Vector3.scale(transform.lossyScale, center);
			Vector3 ax = rot * new Vector3(s.x, 0, 0), ay = rot * new Vector3(0, s.y, 0), az = rot * new Vector3(0, 0, s.z);
			half = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
		}

		internal bool overlaps(BoxCollider other)
		{
			Vector3 m1, h1, m2, h2;
			bounds(out m1, out h1);
			other.bounds(out m2, out h2);
			return Math.Abs(m1.x - m2.x) < h1.x + h2.x && Math.Abs(m1.y - m2.y) < h1.y + h2.y && Math.Abs(m1.z - m2.z) < h1.z + h2.z;
		}

		/// Where the ray first enters the box, in the box's own axes, with the face's normal.
		internal bool raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 scale = transform.lossyScale;
			Vector3 o = inv * (ray.origin - transform.position);
			Vector3 d = inv * ray.direction;
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
			float[] min = { (center.x - size.x / 2) * scale.x, (center.y - size.y / 2) * scale.y, (center.z - size.z / 2) * scale.z };
			float[] max = { (center.x + size.x / 2) * scale.x, (center.y + size.y / 2) * scale.y, (center.z + size.z / 2) * scale.z };
			float near = 0, far = float.MaxValue;
			int axis = -1;
			float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f)
				{
					if (origin[i] < Math.Min(min[i], max[i]) || origin[i] > Math.Max(min[i], max[i]))
					{
						return false;
					}
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				float enter = Math.Min(t1, t2), exit = Math.Max(t1, t2);
				if (enter > near)
				{
					near = enter;
					axis = i;
					sign = dir[i] > 0 ? -1 : 1;
				}
				far = Math.Min(far, exit);
				if (near > far)
				{
					return false;
				}
			}
			Vector3 normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
			hit.point = ray.origin + ray.direction * near;
			hit.normal = axis < 0 ? -ray.direction : transform.rotation * normal;
			hit.distance = near;
			return true;
		}
	}

	public class Collision
	{
		/// The other collider's transform.
		public readonly Transform transform;

		internal Collision(Transform other)
		{
			transform = other;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		internal float distance;
	}

	public static class Physics
	{
		/// The nearest active box collider that the ray meets.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject go in Engine.objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				RaycastHit hit;
				if (!ReferenceEquals(box, null) && !go.destroyed && go.activeInHierarchy && box.raycast(ray, out hit) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// The first active camera of the scene.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera cam = go.GetComponent<Camera>();
					if (!ReferenceEquals(cam, null) && !go.destroyed && go.activeInHierarchy)
					{
						return cam;
					}
				}
				return null;
			}
		}

		/// A ray from the camera through a pixel of the screen, (0, 0) at the bottom left.
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float x = (2 * pos.x / Screen.width - 1) * tan * Screen.width / Screen.height;
			float y = (2 * pos.y / Screen.height - 1) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}
}
