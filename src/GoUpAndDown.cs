/*
 * Moves the object between its starting height and distance above it, by speed per frame, turning
 * at each end. With speed 1 and distance 2 from y 0, the heights go 1, 2, 1, 0, 1.
 */
using UnityEngine;

public class GoUpAndDown : MonoBehaviour {

	public float speed = 0.05f;
	public float distance = 2f;

	private float startY;
	private bool goingUp = true;

	void Start () {
		// startY is read once here, so moving the object later doesn't shift the range.
		startY = transform.position.y;
	}

	void Update () {
		Vector3 p = transform.position;
		p.y += goingUp ? speed : -speed;
		if (p.y >= startY + distance) {
			goingUp = false;
		} else if (p.y <= startY) {
			goingUp = true;
		}
		transform.position = p;
	}
}
