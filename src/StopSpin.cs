/*
 * When a Ball or canPressButton object enters the trigger, this object deactivates, plays its
 * sound and stops the `AlwaysSpin` of every object tagged spin.
 */
using UnityEngine;

public class StopSpin: MonoBehaviour {

	public AudioClip sound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter2D(Collider2D collider){
		if (collider.gameObject.tag == "Ball" || collider.gameObject.tag == "canPressButton") {
			this.gameObject.SetActive (false);
			AudioSource.PlayClipAtPoint (sound, Vector3.zero);
			GameObject[] spin = GameObject.FindGameObjectsWithTag ("spin");
			foreach (GameObject s in spin) {
				s.GetComponent<AlwaysSpin>().stopSpin = true;
			}
		}
	}
}
