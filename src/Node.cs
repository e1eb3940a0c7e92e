/*
 * Marks a race waypoint. In the editor it draws its width and turns itself so that its forward
 * axis points away from nextNode. When an AI vehicle reaches this node as its destination, the
 * vehicle moves on to the next destination and its position score is updated.
 */
using UnityEngine;

public class Node : MonoBehaviour
{
	public Transform nextNode;
	public float widthDistance = 5.0f;

	public Color nodeColor = Color.green;
	
	void OnDrawGizmos ()
	{
		Gizmos.color = nodeColor;
		
		Vector3 lineDirection = transform.TransformDirection(Vector3.left);
		Gizmos.DrawRay (transform.position, lineDirection * widthDistance);
		Gizmos.DrawRay (transform.position, lineDirection * -widthDistance);
		Gizmos.DrawSphere (transform.position, 1);
		
		if (nextNode)
		{
			// The y part is zeroed so the node turns only around the vertical axis.
			Vector3 dir = transform.position - nextNode.position;
			dir.y = 0;
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		Transform root = other.transform.root;
		// Only the vehicle currently heading for this node advances, so passing through other
		// nodes has no effect.
		if (root.GetComponent<AIVehicle2>() && root.GetComponent<AIVehicle2>().destination == transform)
		{
			root.GetComponent<AIVehicle2>().SetNextDestination(transform);
			if (root.GetComponent<VehiclePosition>())
			{
				root.GetComponent<VehiclePosition>().CalcPositionScores(transform);
			}
		}
	}
}
