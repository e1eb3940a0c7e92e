/*
 * Gives this object the main camera's rotation every frame, so it always faces the view. It does
 * nothing if no object tagged MainCamera existed when Start ran.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    private Transform cam;

	Transform m_Transform;

    void Start ()
    {
        GameObject camObject = GameObject.FindGameObjectWithTag ("MainCamera");
        if (camObject)
            cam = camObject.transform;

		m_Transform = transform;
	}

    void Update()
    {
		if (!cam)
		{
			return;
		}

		// The object looks along the camera's forward vector, not toward the camera's position, so
		// nearby billboards stay parallel to the screen.
		m_Transform.LookAt(m_Transform.position + cam.transform.rotation * Vector3.forward,
		                           cam.transform.rotation * Vector3.up);
    }
}
