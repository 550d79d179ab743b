/*
 * Orbits the camera around a target from mouse-axis input at a fixed distance, with pitch clamped
 * between yMinLimit and yMaxLimit. Yaw and pitch build up in x and y, which start from the
 * object's rotation.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class RCCCameraOrbit: MonoBehaviour{

	public Transform target;
	float x = 0f;
	float y = 0f;

	public float distance = 10f;

	public float xSpeed = 250f;
	public float ySpeed = 120f;

	public float yMinLimit = 10f;
	public float yMaxLimit = 80f;

	// Use this for initialization
	void Start () {

		var angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
	
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;

	}
	
	void LateUpdate () {
        if (Input.touchCount > 0){
            // A touch over a UI element skips orbiting for that frame, so dragging on UI does not
            // turn the camera.
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                return;
        }

		if (target && !RCCUIController.Instance.pressing) {

			x += Input.GetAxis ("Mouse X") * xSpeed * 0.02f;
			y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.02f;

			y = ClampAngle (y, yMinLimit, yMaxLimit);
	
			Quaternion rotation = Quaternion.Euler (y, x, 0);
			Vector3 position = rotation * new Vector3 (0.0f, 0.0f, -distance) + target.position;
	
			transform.rotation = rotation;
			transform.position = position;

		}

	}

	/// <summary>
	/// Wraps the angle by one turn only when it lies past ±360, then clamps it; for example 370
	/// becomes 10, then clamps into min–max.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360f)
			angle += 360f;
		if (angle > 360f)
			angle -= 360f;
		return Mathf.Clamp (angle, min, max);
	}

}
