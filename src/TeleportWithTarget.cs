using UnityEngine;

public class TeleportWithTarget : MonoBehaviour {

	public Transform targetPosition;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Ball") {
			// The target's world x and y are written as a local position. They match only when the
			// ball's parent has an identity transform. z is forced to 0.
			other.gameObject.transform.localPosition = new Vector3 (targetPosition.position.x, targetPosition.position.y, 0);
		}
	}
}
