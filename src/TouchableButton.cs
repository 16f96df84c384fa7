/*
 * A press-and-hold door button: pressing opens every door in its doors list, and releasing closes
 * them again, with isPressed tracking the hold. Buttons tagged "OnlyOneButton" form a group, so
 * pressing any button first closes the doors of each grouped button still marked as pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchableButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public GameObject[] doors;
	public bool 		isPressed;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ButtonPressed() {
	}

	public void OnPointerDown(PointerEventData eventData){
		GameObject[] onceButtons = GameObject.FindGameObjectsWithTag ("OnlyOneButton");
		foreach (GameObject b in onceButtons) { 
			TouchableButton button = b.GetComponent <TouchableButton> ();
			if (button.isPressed) {
				foreach (GameObject d in button.doors) {
					d.GetComponent<OpenDoor>().CloseTheDoor();
				}
			}
		}
		isPressed = true;
		OpenDoors ();
	}
	
	public void OnPointerUp(PointerEventData eventData){
		isPressed = false;
		CloseDoors ();
	}

	public void CloseDoors() {
		// A null array is skipped, but each element must carry an OpenDoor component.
		if (doors != null) {
			foreach (GameObject d in doors) {
				d.GetComponent<OpenDoor>().CloseTheDoor();
			}
		}
	}

	public void OpenDoors() {
		if (doors != null) {
			foreach (GameObject d in doors) {
				d.GetComponent<OpenDoor>().OpenTheDoor();
			}
		}
	}
}
