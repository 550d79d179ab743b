using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An on-screen driving control. pressing is true from the pointer going down on it until it is
/// released, so the orbit camera can leave the drag alone.
/// </summary>
public class RCCUIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public static RCCUIController Instance;
	public bool pressing;

	void Awake(){

		Instance = this;

	}

	public void OnPointerDown(PointerEventData eventData){

		pressing = true;

	}

	public void OnPointerUp(PointerEventData eventData){

		pressing = false;

	}

}
