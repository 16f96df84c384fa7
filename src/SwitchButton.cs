/*
 * Works as a pressure switch: while a Ball or AuxBall2 is inside the trigger, its sprite is hidden
 * and up to two doors open; on exit the sprite returns and the doors close.
 */
using UnityEngine;

public class SwitchButton : MonoBehaviour {

	public Sprite unpressedSprite;
	public AudioClip sound;
	public GameObject door;
	public GameObject door2;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnTriggerEnter2D(Collider2D collider){
		if (collider.gameObject.tag != "Ball" && collider.gameObject.tag != "AuxBall2")
			return;
		this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		AudioSource.PlayClipAtPoint(sound, Vector3.zero);
		// Either door may be left unassigned; each is checked before use.
		if (door != null)
		    door.GetComponent<OpenDoor2>().OpenTheDoor();
		if (door2 != null)
			door2.GetComponent<OpenDoor2>().OpenTheDoor();
	}
	
	public void OnTriggerExit2D(Collider2D collider){
		if (collider.gameObject.tag != "Ball" && collider.gameObject.tag != "AuxBall2")
			return;
		this.gameObject.GetComponent<SpriteRenderer>().enabled = true;
		AudioSource.PlayClipAtPoint(sound, Vector3.zero);
		if (door != null)
		    door.GetComponent<OpenDoor2>().CloseTheDoor();
		if (door2 != null)
			door2.GetComponent<OpenDoor2>().CloseTheDoor();
	}
}
