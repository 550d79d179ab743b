/*
 * On enable, copies its distance and height to the main camera's RCCCarCamera, if both exist.
 */
using UnityEngine;

public class RCCCarCameraConfig : MonoBehaviour {

	public float distance;
	public float height;

	void OnEnable(){

		Camera mainCam = Camera.main;

		if (!mainCam)
			return;
        if (mainCam.GetComponent<RCCCarCamera>())
        {
            mainCam.GetComponent<RCCCarCamera>().distance = distance;
            mainCam.GetComponent<RCCCarCamera>().height = height;
        }

    }

}
