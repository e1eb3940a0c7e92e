using UnityEngine;

public class Rotate : MonoBehaviour {

	public Vector3 axis;
	public float speedRate;
	
	private Transform m_transform;
	
	// Use this for initialization
	void Start () {

		m_transform = transform;
	}

	// Update is called once per frame
	void Update () {

		// Turns by speedRate degrees per second around axis, so the speed does not depend on frame
		// rate.
		m_transform.Rotate(axis, speedRate * Time.deltaTime);
	}
}
