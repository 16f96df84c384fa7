/*
 * A touch-held version of the switch: pressing the object shows the walls, sets stopSpin on each
 * fan and optionally tints the camera. Releasing restores a white background, hides the walls and
 * sets startSpin. No sound is played, and the object's own sprite is left as it is.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Switch2 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public Camera mainCamera;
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

	public void OnPointerDown(PointerEventData eventData){
		if (changeColor) {
			mainCamera.backgroundColor = new Color (0.7f, 0.0f, 1.0f);
		}
		foreach (GameObject w in walls) {
			w.GetComponent<SpriteRenderer>().enabled = true;
		}
		foreach (GameObject f in fans) {
			f.GetComponent<AlwaysSpin>().stopSpin = true;
		}
	}
	
	public void OnPointerUp(PointerEventData eventData){
		if (changeColor) {
			mainCamera.backgroundColor = Color.white;
		}
		foreach (GameObject w in walls) {
			w.GetComponent<SpriteRenderer>().enabled = false;
		}
		foreach (GameObject f in fans) {
			f.GetComponent<AlwaysSpin>().startSpin = true;
		}
	}
}
