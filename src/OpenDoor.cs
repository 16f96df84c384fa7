/*
 * A door opens by deactivating its own object and closes by reactivating it.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour {

	public void OpenTheDoor () {
		gameObject.SetActive (false);
	}

	public void CloseTheDoor () {
		gameObject.SetActive (true);
	}
}
