using UnityEngine;

public class TurnOfElevator : MonoBehaviour {

	public GameObject elevator;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag != "Ball")
			return;
		// Enables GoUpAndDown on "Ball" contact. Nothing in this class turns it off again.
		elevator.GetComponent<GoUpAndDown>().enabled = true;
	}
}
