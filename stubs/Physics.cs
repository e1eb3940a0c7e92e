// Stand-in for Unity's physics: no bodies, forces or contacts. A Collider is a sphere of a radius
// around its transform; Raycast finds the nearest one; each physics step sends OnTriggerEnter when
// a trigger and another collider begin to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class Rigidbody : Component { }

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }

		static List<Collider> Colliders()
		{
			var all = new List<Collider>();
			foreach (GameObject go in Engine.Active())
				foreach (Component c in go.components)
					if (c is Collider col && Object.Alive(col)) all.Add(col);
			return all;
		}

		/// <summary>Nearest hit within maxDistance on the mask's layers; a collider that holds the
		/// origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, out hitInfo, maxDistance, c => (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, Func<Collider, bool> accept)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders())
			{
				Vector3 toCenter = c.transform.position - origin;
				float along = Vector3.Dot(toCenter, d);
				float miss = Vector3.Dot(toCenter, toCenter) - along * along;
				if (toCenter.magnitude <= c.radius || miss > c.radius * c.radius || !accept(c)) continue;
				float distance = along - (float)Math.Sqrt(c.radius * c.radius - miss);
				if (distance >= 0 && distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
					hitInfo = new RaycastHit { collider = c, distance = distance };
			}
			return hitInfo.collider != null;
		}

		internal static void Step()
		{
			List<Collider> all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject
						|| Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					a.gameObject.Send("OnTriggerEnter", b);
					b.gameObject.Send("OnTriggerEnter", a);
				}
			touching = now;
		}
	}
}
