// Stands in for the Unity engine's API: colliders and physics casts (they keep their values;
// Physics.Raycast hits the nearest enabled BoxCollider of an active object, by its world bounds; any
// other cast hits nothing, an overlap finds nothing).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;
		bool m_IsTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Center;
		Vector3 m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		/// Nothing is hit.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
	}

	public class CapsuleCollider : Collider { }

	public class Collider2D : Behaviour
	{
		bool m_IsTrigger;
		Vector2 m_Offset;
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
		/// Nothing overlaps.
		public bool OverlapPoint(Vector2 point) { return false; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		Vector2 m_Size = Vector2.one;
		public Vector2 size { get { return m_Size; } set { m_Size = value; } }
		/// The engine's older name for offset.
		public Vector2 center { get { return offset; } set { offset = value; } }
	}

	public struct RaycastHit
	{
		Vector3 m_Point;
		Vector3 m_Normal;
		float m_Distance;
		internal Collider m_Collider;
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	public struct RaycastHit2D
	{
		Vector2 m_Point;
		Collider2D m_Collider;
		public Vector2 point { get { return m_Point; } set { m_Point = value; } }
		public Collider2D collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	public class Physics
	{
		public const int DefaultRaycastLayers = -5;
		static float s_BounceThreshold = 2f, s_MaxAngularVelocity = 7f, s_MinPenetrationForPenalty = 0.01f, s_SleepAngularVelocity = 0.14f, s_SleepVelocity = 0.14f;
		static int s_SolverIterationCount = 6;
		static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
		static bool[,] s_IgnoreLayers = new bool[32, 32];

		public static float bounceThreshold { get { return s_BounceThreshold; } set { s_BounceThreshold = value; } }
		public static Vector3 gravity { get { return s_Gravity; } set { s_Gravity = value; } }
		public static float maxAngularVelocity { get { return s_MaxAngularVelocity; } set { s_MaxAngularVelocity = value; } }
		public static float minPenetrationForPenalty { get { return s_MinPenetrationForPenalty; } set { s_MinPenetrationForPenalty = value; } }
		public static float sleepAngularVelocity { get { return s_SleepAngularVelocity; } set { s_SleepAngularVelocity = value; } }
		public static float sleepVelocity { get { return s_SleepVelocity; } set { s_SleepVelocity = value; } }
		public static int solverIterationCount { get { return s_SolverIterationCount; } set { s_SolverIterationCount = value; } }

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { RaycastHit hit; return Raycast(ray, out hit, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { RaycastHit hit; return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }

		/// The nearest enabled BoxCollider of an active object on a layer of layerMask that the ray
		/// enters within maxDistance, by its world bounds (the box's axis-aligned bounds in the world).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			foreach (GameObject go in EngineLoop.s_GameObjects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.m_Components)
				{
					BoxCollider box = c as BoxCollider;
					if (box == null || !box.enabled) continue;
					// world bounds: the centre carried by the transform, the extents by the matrix's absolute values
					Matrix4x4 m = box.transform.localToWorldMatrix;
					Vector3 centre = m.MultiplyPoint3x4(box.center), e = box.size * 0.5f;
					// slab method: the ray's distances into and out of each axis' slab
					float enter = 0f, leave = maxDistance;
					for (int i = 0; i < 3 && enter <= leave; i++)
					{
						float ext = Math.Abs(m[i, 0] * e.x) + Math.Abs(m[i, 1] * e.y) + Math.Abs(m[i, 2] * e.z);
						float o = ray.origin[i], d = ray.direction[i], lo = centre[i] - ext, hi = centre[i] + ext;
						if (d == 0f) { if (o < lo || o > hi) enter = Mathf.Infinity; continue; }
						float t0 = (lo - o) / d, t1 = (hi - o) / d;
						enter = Math.Max(enter, Math.Min(t0, t1));
						leave = Math.Min(leave, Math.Max(t0, t1));
					}
					if (enter > leave || (hitInfo.m_Collider != null && enter >= hitInfo.distance)) continue;
					hitInfo.m_Collider = box;
					hitInfo.distance = enter;
					// Only the collider, distance and point are filled in; normal stays zero,
					// unlike Unity, which reports the surface normal of the face that was hit.
					hitInfo.point = ray.GetPoint(enter);
				}
			}
			return hitInfo.m_Collider != null;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit[0]; }
		public static bool SphereCast(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return false; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { hitInfo = new RaycastHit(); return false; }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { hitInfo = new RaycastHit(); return false; }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit[0]; }
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return false; }
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { hitInfo = new RaycastHit(); return false; }
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit[0]; }
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers) { return false; }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) { return false; }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) { return false; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) { hitInfo = new RaycastHit(); return false; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) { return new Collider[0]; }
		/// <summary>
		/// In this stub the pair is not recorded and nothing changes, whereas Unity makes the two
		/// colliders stop colliding with each other.
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { s_IgnoreLayers[layer1, layer2] = ignore; s_IgnoreLayers[layer2, layer1] = ignore; }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_IgnoreLayers[layer1, layer2]; }
	}

	public class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point) { return null; }
		public static Collider2D[] OverlapPointAll(Vector2 point) { return new Collider2D[0]; }
		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results) { return 0; }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return new RaycastHit2D[0]; }
	}
}
