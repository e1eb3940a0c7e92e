/*
 * In the editor, draws a half-unit forward ray and a cube in GColor; the GSize scale applies
 * twice, to both the matrix and the cube.
 */
using UnityEngine;

public class GizmoObject : MonoBehaviour
{
	public Color GColor = Color.white;

	public float GSize = 1f;

	private void OnDrawGizmos()
	{
		Gizmos.color = GColor;
		Vector3 direction = transform.TransformDirection(Vector3.forward) / 2f;
		Gizmos.DrawRay(transform.position, direction);
		Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one * GSize);
		Gizmos.DrawCube(Vector3.zero, Vector3.one * GSize);
	}
}
