/*
 * Each frame turns the object to face away from target, plus the position offset.
 */
using UnityEngine;

public class RearLookAt : MonoBehaviour
{
	public Transform target;

	public Vector3 position;

	private void Update()
	{
		Vector3 forward = transform.localPosition - target.localPosition;
		transform.localRotation = Quaternion.LookRotation(forward + position);
	}
}
