/*
 * Makes its `Rigidbody2D` non-kinematic once at least one `DynamicScribble`-tagged object exists,
 * and never switches it back.
 */
using UnityEngine;

public class WaitToDrop : MonoBehaviour {

	public int CountShapesInLevel;

	void Update () {
		CountShapesInLevel = GameObject.FindGameObjectsWithTag ("DynamicScribble").Length;
		if (CountShapesInLevel >= 1) {
			this.GetComponent<Rigidbody2D> ().isKinematic = false;
			}
		} 

}
