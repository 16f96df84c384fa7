// One test a job of shared/JOBS.md, through the game's scripts as a level joins them, with the error paths they rest on.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using OnePF;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test builds only the objects it needs in an empty scene and plays frames by hand. The tests
/// share static state, so the assembly turns off parallel runs.
/// </summary>
public class JobTests {
	/// <summary>
	/// Console output is redirected here, so tests can assert on what the scripts print.
	/// </summary>
	StringWriter output = new StringWriter ();
	/// <summary>
	/// Each test gets a new activity object, set as the current one. Tests preset its answers and
	/// read back the calls recorded on it.
	/// </summary>
	AndroidJavaObject activity = AndroidJavaClass.currentActivity = new AndroidJavaObject ("android.app.Activity");
	PointerEventData touch = new PointerEventData ();

	/// <summary>
	/// Clears the scene, prefs, store purchases, event handlers and video availability, so no test
	/// sees state left by another.
	/// </summary>
	public JobTests () {
		SceneManager.LoadScene (2);
		PlayerPrefs.DeleteAll ();
		Console.SetOut (output);
		OpenIAB.storePays = false;
		OpenIAB.purchases.Clear ();
		// Reflection nulls every public static event field, so handlers that an earlier test's
		// shop registered can't fire again.
		foreach (FieldInfo f in typeof (OpenIABEventManager).GetFields ()) f.SetValue (null, null);
		Fyber.RewardedVideo.available = false;
	}

	static GameObject Make (string name, string tag = "Untagged", bool active = true) {
		GameObject o = new GameObject (name);
		o.tag = tag;
		o.SetActive (active);
		return o;
	}

	static T Add<T> (string name, string tag = "Untagged") where T : Component, new () {
		return Make (name, tag).AddComponent<T> ();
	}

	/// <summary>
	/// Makes a tagged object with a collider and sends the named message to the trigger's object.
	/// It returns that object's position afterwards, so teleport tests can see whether it was
	/// moved.
	/// </summary>
	static Vector3 Trigger (Component trigger, string tag, string message = "OnTriggerEnter2D", string name = "Thing") {
		GameObject thing = Make (name, tag);
		trigger.gameObject.SendMessage (message, thing.AddComponent<Collider2D> ());
		return thing.transform.position;
	}

	/// <summary>
	/// Reads 0 when unset, unlike the default of 1 that AdsController uses.
	/// </summary>
	static int LevelsOpen { get { return PlayerPrefs.GetInt ("LevelsOpen", 0); } }
	static int Scene { get { return SceneManager.GetActiveScene ().buildIndex; } }
	static string Settings { get { return PlayerPrefs.GetString ("SETTINGS", ""); } }

	static void SetWait (long seconds) {
		// A tick is 100 ns, so dividing by 10,000,000 gives whole seconds. A negative value stores
		// a time already past, meaning the wait is over.
		PlayerPrefs.SetString ("last_play_timestamp", (DateTime.Now.Ticks / 10000000 + seconds).ToString ());
	}

	static void PlayUntilLevelList () {
		// Plays a frame every 50 ms for up to 6 real seconds until scene 1 opens. The wait is
		// stored against the real clock, so frames alone can't end it.
		for (DateTime end = DateTime.Now.AddSeconds (6); Scene != 1 && DateTime.Now < end; Thread.Sleep (50)) Frame.Play ();
		Assert.Equal (1, Scene);
	}

	[Theory]
	[InlineData ("com.garnoro.apps", "com.garnoro.apps", "NO_ADS_ALL_LEVELS_UNLOCKED")]
	[InlineData ("com.other", "com.other", "NOT_SET")]
	[InlineData (null, "NOT_SET", "NOT_SET")]
	public void FirstStartReadsTheInstallReferrer (string referrer, string savedReferrer, string settings) {
		activity.answers["getInstallationReferrer"] = referrer;
		AdsController.adsEnabled = true;
		Add<ShopManager> ("Shop");
		Frame.Play ();
		bool premium = referrer == "com.garnoro.apps";
		Assert.Equal (savedReferrer, PlayerPrefs.GetString ("REFERRER", ""));
		Assert.Equal (settings, Settings);
		Assert.Contains ("no_ads = " + (premium ? 1 : 0), output.ToString ());
		Assert.Equal (!premium, AdsController.adsEnabled);
		Assert.Equal (premium ? Manager.NUM_LEVELS : 0, LevelsOpen);
		Assert.Equal (!premium, output.ToString ().Contains ("OpenIAB.init"));
	}

	[Fact]
	public void ALaterStartOpensTheCountdownStoreAndASecondShopManagerGoes () {
		PlayerPrefs.SetString ("REFERRER", "NOT_SET");
		Make ("isCountDown");
		ShopManager shop = Add<ShopManager> ("Shop");
		Assert.True (Add<ShopManager> ("Shop2") == null);
		Frame.Play ();
		Assert.Same (shop, ShopManager.Instance);
		Assert.Empty (activity.calls);
		Assert.Contains ("OpenIAB.init YOUR_GOOGLE_PLAY_PUBLIC_KEY_COUNTDOWN", output.ToString ());
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void RestoreAsksTheStoreForPremium (bool owned) {
		if (owned) OpenIAB.purchases.Add (new Purchase { Sku = "sku_premium" });
		PlayerPrefs.SetString ("REFERRER", "NOT_SET");
		GameObject button = Make ("NoAds", active: false);
		Add<ShopManager> ("Shop").noAdsButton = button;
		AdsController.adsEnabled = owned;
		Frame.Play ();
		// One conjunction covers all three: every one is true when premium isn't owned, and at
		// least one is false when it is.
		Assert.Equal (!owned, button.activeInHierarchy && ShopManager.shopEnabled && AdsController.adsEnabled);
		Assert.Equal (owned ? Manager.NUM_LEVELS : 0, LevelsOpen);
		Assert.Equal (owned ? "NO_ADS_ALL_LEVELS_UNLOCKED" : "", Settings);
		Assert.Equal (owned ? 0 : 2, Scene);
	}

	[Fact]
	public void BuyingPremiumUnlocksAllOnlyWhenPaid () {
		ShopManager shop = Add<ShopManager> ("Shop");
		shop.PurchasePremium ();
		string payload = PlayerPrefs.GetString ("DEV_PAYLOAD", "");
		Assert.NotEqual ("", payload);
		Assert.Contains ("Premium purchase canceled", output.ToString ());
		// Appending "1" makes the payload differ from the saved one.
		shop.OnPurchaseSucceededEvent (new Purchase { Sku = "sku_premium", DeveloperPayload = payload + "1" });
		shop.OnPurchaseSucceededEvent (new Purchase { Sku = "sku_other", DeveloperPayload = payload });
		Assert.Equal ("", Settings);
		OpenIAB.storePays = true;
		shop.PurchasePremium ();
		Assert.Equal ("NO_ADS_ALL_LEVELS_UNLOCKED", Settings);
		Assert.Equal (Manager.NUM_LEVELS, LevelsOpen);
		Assert.Equal (0, Scene);
	}

	[Fact]
	public void SkipPanelSkipsALevelByAVideo () {
		PlayerPrefs.SetInt ("LevelsOpen", 1);
		Add<AdsController> ("AdsController");
		SkipPanel skip = Add<SkipPanel> ("Skip");
		skip.panel = Make ("Panel", active: false);
		skip.loadingPanel = Make ("Loading");
		skip.errorPanel = Make ("Error");
		Frame.Play ();
		skip.gameObject.SendMessage ("OnApplicationPause", true);
		Assert.False (skip.loadingPanel.activeInHierarchy);
		skip.OpenPanel ();
		Assert.True (skip.panel.activeInHierarchy);
		skip.ClosePanel ();
		Assert.False (skip.panel.activeInHierarchy || skip.errorPanel.activeInHierarchy);
		skip.ShowVideo ();
		Assert.True (skip.loadingPanel.activeInHierarchy);
		Frame.Play ();
		Assert.True (!skip.loadingPanel.activeInHierarchy && skip.errorPanel.activeInHierarchy);
		Fyber.RewardedVideo.available = true;
		skip.ShowVideo ();
		Frame.Play ();
		Assert.Equal (2, LevelsOpen);
		Assert.Equal (1, Scene);
		SceneManager.LoadScene (2);
		skip = Add<SkipPanel> ("Skip");
		Frame.Play ();
		Assert.False (skip.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ShareStartsOneSendIntent () {
		SocialPlug social = Add<SocialPlug> ("Social");
		// Pressed twice before a frame, the share still starts exactly one send intent.
		social.ShareButton ();
		social.ShareButton ();
		Frame.Play ();
		Assert.Matches (@"^startActivity\(android.content.Intent\{setAction\(android.intent.action.SEND\); putExtra\(android.intent.extra.TEXT, You should try '[\w ]+'"
			+ @" on Google Play https://play.google.com/store/apps/details\?id=com\.garnoro\.\w+\.gravity\); setType\(text/plain\)\}\)$", Assert.Single (activity.calls));
	}

	[Fact]
	public void TweetOpensTheEscapedTextOfTheCountdownGame () {
		Make ("isCountDown");
		SocialPlug social = Add<SocialPlug> ("Social");
		Frame.Play ();
		social.Sharetweet ();
		Assert.Matches (@"^http://twitter\.com/intent/tweet\?text=Come\+check\+out\+%27[\w+]+Countdown%27\+on\+Google\+Play\+https%3A%2F%2Fplay\.google\.com"
			+ @"%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom\.garnoro\.\w+\.countdown&amp;url=%09&amp;related=%09&amp;lang=en$", Application.openedURL);
	}

	[Fact]
	public void RateOpensTheMarketPage () {
		Add<SocialPlug> ("Social").RateButton ();
		Assert.Matches (@"^market://details\?id=com\.garnoro\.\w+\.gravity$", Application.openedURL);
	}

	[Fact]
	public void StopSpinStopsEveryFan () {
		AlwaysSpin fan = Add<AlwaysSpin> ("Fan", "spin");
		StopSpin stop = Add<StopSpin> ("Stop");
		Frame.Play ();
		Trigger (stop, "Wall");
		Assert.True (stop.gameObject.activeInHierarchy);
		Trigger (stop, "Ball");
		Assert.False (stop.gameObject.activeInHierarchy);
		Frame.Play ();
		Assert.Equal (2, fan.transform.eulerAngles.z);
	}

	/// <summary>
	/// Filled by Walls for the switch tests, which assert on them afterwards.
	/// </summary>
	SpriteRenderer wall;
	AlwaysSpin fan;

	/// <summary>
	/// Makes a hidden wall and a spinning fan. It returns the wall's object for the switch's walls
	/// array.
	/// </summary>
	GameObject[] Walls () {
		wall = Add<SpriteRenderer> ("Wall");
		wall.enabled = false;
		fan = Add<AlwaysSpin> ("Fan");
		return new[] { wall.gameObject };
	}

	[Fact]
	public void SwitchShowsWallsAndStopsFansWhileABallIsOn () {
		Switch wallSwitch = Add<Switch> ("Switch");
		SpriteRenderer sprite = wallSwitch.gameObject.AddComponent<SpriteRenderer> ();
		wallSwitch.walls = Walls ();
		wallSwitch.fans = new[] { fan.gameObject };
		wallSwitch.mainCamera = Add<Camera> ("Camera");
		wallSwitch.changeColor = true;
		Trigger (wallSwitch, "AuxBall2");
		Assert.True (sprite.enabled && !wall.enabled);
		Trigger (wallSwitch, "AuxBall");
		Frame.Play ();
		Assert.True (!sprite.enabled && wall.enabled && fan.transform.eulerAngles.z == 0);
		Assert.Equal (new Color (0.7f, 0f, 1f), wallSwitch.mainCamera.backgroundColor);
		Trigger (wallSwitch, "Ball", "OnTriggerExit2D");
		Frame.Play ();
		Assert.True (sprite.enabled && !wall.enabled && fan.transform.eulerAngles.z != 0);
		Assert.Equal (new Color (1f, 1f, 1f), wallSwitch.mainCamera.backgroundColor);
	}

	[Fact]
	public void Switch2ShowsWallsAndStopsFansWhileTouched () {
		Switch2 wallSwitch = Add<Switch2> ("Switch");
		wallSwitch.walls = Walls ();
		wallSwitch.fans = new[] { fan.gameObject };
		wallSwitch.OnPointerDown (touch);
		Frame.Play ();
		Assert.True (wall.enabled && fan.transform.eulerAngles.z == 0);
		wallSwitch.OnPointerUp (touch);
		Frame.Play ();
		Assert.True (!wall.enabled && fan.transform.eulerAngles.z != 0);
	}

	[Fact]
	public void SwitchButtonOpensItsDoorsWhileABallIsOn () {
		SwitchButton button = Add<SwitchButton> ("Button");
		SpriteRenderer sprite = button.gameObject.AddComponent<SpriteRenderer> ();
		GameObject door = button.door = Add<OpenDoor2> ("Door").gameObject;
		Trigger (button, "AuxBall");
		Assert.True (sprite.enabled && door.activeInHierarchy);
		Trigger (button, "AuxBall2");
		Assert.False (sprite.enabled || door.activeInHierarchy);
		GameObject door2 = button.door2 = Add<OpenDoor2> ("Door2").gameObject;
		Trigger (button, "Ball", "OnTriggerExit2D");
		Assert.True (sprite.enabled && door.activeInHierarchy && door2.activeInHierarchy);
		Trigger (button, "Ball");
		Assert.False (door.activeInHierarchy || door2.activeInHierarchy);
	}

	[Fact]
	public void TeleportMovesOnlyTheBall () {
		Teleport teleport = Add<Teleport> ("Teleport");
		Assert.Equal (Vector3.zero, Trigger (teleport, "Ball", name: "AuxBall"));
		Assert.Equal (new Vector3 (-5.66f, 3.68f, 0), Trigger (teleport, "Ball", name: "TheBall"));
	}

	[Fact]
	public void TeleportWithTargetMovesABallToTheTarget () {
		TeleportWithTarget teleport = Add<TeleportWithTarget> ("Teleport");
		teleport.targetPosition = Add<Transform> ("Target");
		teleport.targetPosition.position = new Vector3 (1, 2, 3);
		Assert.Equal (Vector3.zero, Trigger (teleport, "AuxBall"));
		Assert.Equal (new Vector3 (1, 2, 0), Trigger (teleport, "Ball"));
	}

	/// <summary>
	/// Sets 20 open levels and the given wait, builds the timer's text, button and panels, and
	/// plays one frame so the timer reads them.
	/// </summary>
	static Timer StartTimer (long wait) {
		PlayerPrefs.SetInt ("LevelsOpen", 20);
		SetWait (wait);
		Timer timer = Add<Timer> ("Timer");
		timer.textTimer = Add<Text> ("Text");
		timer.playVideo = Make ("PlayVideo");
		timer.loadingPanel = Make ("Loading", active: false);
		timer.errorPanel = Make ("Error", active: false);
		Frame.Play ();
		return timer;
	}

	[Fact]
	public void TimerWaitsThenLoadsTheLevelList () {
		Timer timer = StartTimer (2);
		Assert.True (timer.textTimer.enabled && timer.playVideo.activeInHierarchy);
		Assert.Matches (@"^00:00:0[012]$", timer.textTimer.text);
		PlayUntilLevelList ();
	}

	[Fact]
	public void TimerOpensTheNextLevelWhenTheWaitIsOverAndOffersAVideo () {
		Timer timer = StartTimer (-1);
		Assert.Equal (21, LevelsOpen);
		Assert.Equal ("", PlayerPrefs.GetString ("last_play_timestamp", null));
		Assert.False (timer.textTimer.enabled || timer.playVideo.activeInHierarchy);
		Add<AdsController> ("AdsController");
		timer.watchVideo ();
		Assert.True (timer.loadingPanel.activeInHierarchy);
		Frame.Play ();
		Assert.True (timer.errorPanel.activeInHierarchy);
		timer.CloseErrorPanel ();
		Assert.False (timer.errorPanel.activeInHierarchy);
	}

	[Fact]
	public void Timer2CountsTheWaitDown () {
		PlayerPrefs.SetInt ("LevelsOpen", 3);
		SetWait (-1);
		GameObject panel = Make ("Timer2", active: false);
		Timer2 timer = panel.AddComponent<Timer2> ();
		timer.textTimer = Add<Text> ("Text");
		timer.textTimerTitle = Add<Text> ("Title");
		panel.SetActive (true);
		Assert.Equal (4, LevelsOpen);
		Assert.False (timer.textTimer.enabled || timer.textTimerTitle.enabled);
		panel.SetActive (false);
		SetWait (3725);
		panel.SetActive (true);
		Assert.Matches (@"^01h 02m 0[345]s$", timer.textTimer.text);
		panel.SetActive (false);
		SetWait (2);
		panel.SetActive (true);
		Assert.True (timer.textTimer.enabled && timer.textTimerTitle.enabled);
		Assert.Matches (@"^00m 0[012]s$", timer.textTimer.text);
		PlayUntilLevelList ();
	}

	[Fact]
	public void TouchOpensOneOnlyOneButtonsDoorsAtATime () {
		TouchableButton first = Add<TouchableButton> ("First", "OnlyOneButton");
		TouchableButton second = Add<TouchableButton> ("Second", "OnlyOneButton");
		GameObject firstDoor = Add<OpenDoor> ("FirstDoor").gameObject, secondDoor = Add<OpenDoor2> ("SecondDoor").gameObject;
		first.doors = new[] { firstDoor };
		second.doors = new[] { secondDoor };
		first.OnPointerDown (touch);
		Assert.False (firstDoor.activeInHierarchy);
		second.OnPointerDown (touch);
		Assert.True (firstDoor.activeInHierarchy && !secondDoor.activeInHierarchy);
		second.OnPointerUp (touch);
		Assert.True (secondDoor.activeInHierarchy);
	}

	[Fact]
	public void ABallStartsTheElevatorGoingUpAndDown () {
		TurnOfElevator turn = Add<TurnOfElevator> ("Turn");
		GoUpAndDown lift = Add<GoUpAndDown> ("Elevator");
		lift.enabled = false;
		lift.speed = 1;
		turn.elevator = lift.gameObject;
		Trigger (turn, "AuxBall");
		Frame.Play ();
		Trigger (turn, "Ball");
		float[] heights = new float[5];
		for (int i = 0; i < heights.Length; i++) {
			Frame.Play ();
			heights[i] = lift.transform.position.y;
		}
		Assert.Equal (new float[] { 1, 2, 1, 0, 1 }, heights);
	}

	[Fact]
	public void TheBallDropsOnceAScribbleIsDrawn () {
		Rigidbody2D body = Add<Rigidbody2D> ("Ball", "Ball");
		body.isKinematic = true;
		body.gameObject.AddComponent<WaitToDrop> ();
		Frame.Play ();
		Assert.True (body.isKinematic);
		Make ("Scribble", "DynamicScribble");
		Frame.Play ();
		Assert.False (body.isKinematic);
	}
}
