using UnityEngine;

/// <summary>
/// Holds the camera's target and hands it on to the orbit camera on the same object.
/// </summary>
public class RCCCamManager : MonoBehaviour {

	public Transform target;
	RCCCameraOrbit orbitScript;

	void Awake(){

		orbitScript = GetComponent<RCCCameraOrbit>();

	}

	void Update(){

		if (orbitScript)
			orbitScript.target = target;

	}

}
