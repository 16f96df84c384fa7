/*
 * Spins the object by speed degrees about z on each Update. stopSpin and startSpin are one-shot
 * requests that Update clears, and start wins if both are set.
 */
using UnityEngine;

public class AlwaysSpin : MonoBehaviour {

	public float speed = 2f;
	public bool stopSpin;
	public bool startSpin;

	private bool spinning = true;

	void Update () {
		if (stopSpin) {
			spinning = false;
			stopSpin = false;
		}
		if (startSpin) {
			spinning = true;
			startSpin = false;
		}
		if (spinning) {
			transform.Rotate (0, 0, speed);
		}
	}
}
