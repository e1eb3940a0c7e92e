/*
 * Spins this transform around the given axis each frame, at an angle rate equal to the bike's
 * speed times speedRate.
 */
using UnityEngine;

public class BackWheel : MonoBehaviour {

	public Vector3 axis;
	public float speedRate;

	public BikeControl bikeControl;

	Transform m_transform;

	void Start () {
		m_transform = transform;
	}

	void Update () {
		m_transform.Rotate (axis, bikeControl.speed * speedRate * Time.deltaTime);
	}
}
