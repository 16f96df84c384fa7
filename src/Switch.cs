/*
 * A trigger-zone switch: when a ball enters, it hides its own sprite, shows the listed walls, sets
 * stopSpin on each fan, optionally tints the camera background and plays a sound. Leaving reverses
 * each of these. Only colliders tagged "Ball" or "AuxBall" count.
 */
using UnityEngine;

public class Switch : MonoBehaviour {

	public Camera mainCamera;
	public AudioClip sound;
	public GameObject[] walls;
	public GameObject[] fans;
	public float speed; 
	public bool changeColor;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter2D(Collider2D collider){
		if (collider.gameObject.tag != "Ball" && collider.gameObject.tag != "AuxBall")
			return;
		this.gameObject.GetComponent<SpriteRenderer> ().enabled = false;
		if (changeColor) {
			mainCamera.backgroundColor = new Color (0.7f, 0.0f, 1.0f);
		}
		// Every entry in walls needs a SpriteRenderer and every entry in fans an AlwaysSpin
		// component, because the GetComponent results are used without null checks.
		foreach (GameObject w in walls) {
			w.GetComponent<SpriteRenderer>().enabled = true;
		}
		foreach (GameObject f in fans) {
			f.GetComponent<AlwaysSpin>().stopSpin = true;
		}
		// The clip is played at the world origin, not at the switch's position.
		AudioSource.PlayClipAtPoint(sound, Vector3.zero);
	}

	public void OnTriggerExit2D(Collider2D collider){
				if (collider.gameObject.tag != "Ball" && collider.gameObject.tag != "AuxBall")
						return;
				this.gameObject.GetComponent<SpriteRenderer> ().enabled = true;
				if (changeColor) {
						mainCamera.backgroundColor = Color.white;
				}
				foreach (GameObject w in walls) {
						w.GetComponent<SpriteRenderer> ().enabled = false;
				}
				foreach (GameObject f in fans) {
						f.GetComponent<AlwaysSpin> ().startSpin = true;
				}
				AudioSource.PlayClipAtPoint (sound, Vector3.zero);
		}

}
