using UnityEngine;

public class Teleport : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		// Matches by object name, not tag. The position is local, so it is relative to the ball's
		// parent.
		if (other.name == "TheBall") {
			other.gameObject.transform.localPosition = new Vector3 (-5.66f, 3.68f, 0);
		}
	}
}
