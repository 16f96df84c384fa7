// The example start: does the engine's part for some of the game's real scripts on level 1's scene
// (makes the objects, plays frames, sends the ball's trigger and a touch) and prints what each did.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

class Program {
	static void Main () {
		// LoadScene destroys any existing objects and sets the active build index to 2. The scene
		// then opens empty, so every object the scripts use is made below.
		SceneManager.LoadScene (2);
		GameObject noAdsButton = new GameObject ("NoAdsButton");
		// The button starts hidden, so the later print shows whether the shop's first frames
		// revealed it.
		noAdsButton.SetActive (false);
		new GameObject ("ShopManager").AddComponent<ShopManager> ().noAdsButton = noAdsButton;
		new GameObject ("AdsController").AddComponent<AdsController> ();
		GameObject ball = new GameObject ("TheBall");
		// The tag matters: the tests show StopSpin ignoring a "Wall" collider and TurnOfElevator
		// ignoring "AuxBall", while both react to "Ball".
		ball.tag = "Ball";
		Collider2D ballCollider = ball.AddComponent<Collider2D> ();

		Switch fanSwitch = new GameObject ("Switch").AddComponent<Switch> ();
		fanSwitch.gameObject.AddComponent<SpriteRenderer> ();
		fanSwitch.walls = new GameObject[] { new GameObject ("Wall") };
		// The wall starts hidden, so the later print shows whether the ball on the switch revealed
		// it.
		fanSwitch.walls[0].AddComponent<SpriteRenderer> ().enabled = false;
		AlwaysSpin fan = new GameObject ("Fan").AddComponent<AlwaysSpin> ();
		fanSwitch.fans = new GameObject[] { fan.gameObject };

		TouchableButton button = new GameObject ("Button").AddComponent<TouchableButton> ();
		button.doors = new GameObject[] { new GameObject ("Door") };
		button.doors[0].AddComponent<OpenDoor> ();

		TurnOfElevator elevatorSwitch = new GameObject ("ElevatorSwitch").AddComponent<TurnOfElevator> ();
		elevatorSwitch.elevator = new GameObject ("Elevator");
		// While disabled, the elevator stays still until the ball reaches its switch.
		elevatorSwitch.elevator.AddComponent<GoUpAndDown> ().enabled = false;

		// Each Frame.Play runs one Update per script, so at AlwaysSpin's default speed of 2 the
		// fan reads 6 degrees after these three frames.
		Play (3);
		Console.WriteLine ("Shop: SETTINGS " + SecurePlayerPrefs.GetString ("SETTINGS", "") + ", ads enabled " + AdsController.adsEnabled + ", no-ads button shown " + noAdsButton.activeInHierarchy);
		Console.WriteLine ("Fan turned to " + fan.transform.eulerAngles.z + " degrees");

		fanSwitch.gameObject.SendMessage ("OnTriggerEnter2D", ballCollider);
		Play (3);
		Console.WriteLine ("Ball on the switch: wall shown " + fanSwitch.walls[0].GetComponent<SpriteRenderer> ().enabled + ", fan stays at " + fan.transform.eulerAngles.z);

		button.OnPointerDown (new PointerEventData ());
		Console.WriteLine ("Button touched: door open " + !button.doors[0].activeInHierarchy);
		button.OnPointerUp (new PointerEventData ());
		Console.WriteLine ("Button let go: door open " + !button.doors[0].activeInHierarchy);

		elevatorSwitch.gameObject.SendMessage ("OnTriggerEnter2D", ballCollider);
		// GoUpAndDown defaults to 0.05 per frame, up to 2 above its start, so ten moving frames
		// from y 0 put the elevator at about 0.5.
		Play (10);
		Console.WriteLine ("Ball started the elevator: it rose to " + elevatorSwitch.elevator.transform.position.y);
	}

	static void Play (int frames) {
		for (int i = 0; i < frames; i++) Frame.Play ();
	}
}
