// Stand-ins for Unity's rendering handles (Renderer, Material, RenderSettings: names only, nothing
// is drawn), Gizmos (each draw call is printed), the UI components (data only) and NavMeshAgent
// (there is no navmesh: it points at its destination and moves nothing).
using System;

namespace UnityEngine
{
	public class Material : Object { }

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		static void Draw(string what) { Console.WriteLine("[gizmo] " + color + " " + what); }

		public static void DrawRay(Vector3 from, Vector3 direction) { DrawLine(from, from + direction); }
		public static void DrawLine(Vector3 from, Vector3 to) { Draw("line " + matrix.MultiplyPoint(from) + " to " + matrix.MultiplyPoint(to)); }
		public static void DrawSphere(Vector3 center, float radius) { Draw("sphere at " + matrix.MultiplyPoint(center) + " radius " + radius); }
		public static void DrawWireSphere(Vector3 center, float radius) { Draw("wire sphere at " + matrix.MultiplyPoint(center) + " radius " + radius); }
		public static void DrawCube(Vector3 center, Vector3 size) { Draw("cube at " + matrix.MultiplyPoint(center) + " size " + Vector3.Scale(size, matrix.lossyScale)); }
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour { public bool interactable = true; }
	public class Text : Behaviour { public string text = ""; }
	public class Image : Behaviour { public Color color = Color.white; }
	public class Dropdown : Behaviour { public int value; }
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3? destination;

		public bool isOnNavMesh { get { return enabled; } }
		public bool SetDestination(Vector3 target) { destination = target; return true; }

		/// <summary>Straight at the destination on the ground plane, at the agent's speed.</summary>
		public Vector3 desiredVelocity
		{
			get
			{
				if (!enabled || destination == null) return Vector3.zero;
				Vector3 d = destination.Value - transform.position;
				d.y = 0;
				return d.normalized * speed;
			}
		}
	}
}
