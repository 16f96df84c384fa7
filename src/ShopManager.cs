/*
 * Manages the single premium purchase, which removes ads and opens all levels. On first start it
 * reads and stores an install referrer, then `initShop` either applies a stored unlock directly or
 * starts the billing library, whose events drive the rest. Handlers are attached in `OnEnable`,
 * which Unity runs before `Start`, so they are ready before billing starts. When billing is
 * supported it queries inventory for the premium SKU. Either an owned purchase, or a new purchase
 * whose payload matches the one stored by `PurchasePremium`, disables ads, opens every level,
 * stores the unlock and reloads scene 0.
 */
using OnePF;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Analytics;

public class ShopManager : MonoBehaviour
{
	public GameObject noAdsButton;
	/// <summary>
	/// Logical SKU used everywhere in this class; `OnEnable` maps it to a separate product id for
	/// each store.
	/// </summary>
	private static string SKU_PREMIUM = "sku_premium";

	/// <summary>
	/// Static, so any script can read it: set true when billing is supported and the no-ads button
	/// exists, false once premium is owned or bought.
	/// </summary>
	public static bool shopEnabled;

	private static ShopManager _instance;

	public static ShopManager Instance {
		get {
			return _instance;
		}
	}

	void Awake() {
		// The first instance wins; a duplicate destroys its whole GameObject.
		if (_instance != null && _instance != this) {
			Destroy(this.gameObject);
		} else {
			_instance = this;
		}
	}

	// Use this for initialization
	void Start ()
	{
		SecurePlayerPrefs.Init ();
		string referrer = SecurePlayerPrefs.GetString ("REFERRER", string.Empty);
		// Runs only while nothing is stored, so the `NOT_SET` marker written below stops the
		// lookup on later launches.
		if (referrer == string.Empty) {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
			Debug.Log (UnityPlayer.ToString ());
			Debug.Log (context.ToString ());

			// Asks the current Android activity for the referrer through a Java call; the result
			// may be null or empty.
			referrer = context.Call<string>("getInstallationReferrer");
			if (referrer != null && referrer != string.Empty) {
				SecurePlayerPrefs.SetString("REFERRER", referrer);
				// One specific referrer gets the same unlock as a purchase; any other value stores
				// `NOT_SET` and reports `no_ads` as 0.
				if (referrer == "com.garnoro.apps") {
					SecurePlayerPrefs.SetString("SETTINGS", "NO_ADS_ALL_LEVELS_UNLOCKED");
					FirebaseAnalytics.SetUserProperty("no_ads", "1");
				} else {
					SecurePlayerPrefs.SetString("SETTINGS", "NOT_SET");
					FirebaseAnalytics.SetUserProperty("no_ads", "0");
				}
			} else {
				SecurePlayerPrefs.SetString("REFERRER", "NOT_SET");
				SecurePlayerPrefs.SetString("SETTINGS", "NOT_SET");
				FirebaseAnalytics.SetUserProperty("no_ads", "0");
			}
		}

		// Called after the referrer step so that `initShop` sees any `SETTINGS` value written
		// above.
		initShop ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void initShop() {
		// A stored unlock skips billing setup, so no inventory query or purchase events follow.
		if (SecurePlayerPrefs.GetString ("SETTINGS", string.Empty) == "NO_ADS_ALL_LEVELS_UNLOCKED") {
			AdsController.adsEnabled = false;
			PlayerPrefs.SetInt("LevelsOpen", Manager.NUM_LEVELS);
		} else {
			Options opt = new Options ();
			opt.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
			opt.checkInventory = true;
			opt.verifyMode = OptionsVerifyMode.VERIFY_SKIP;
			// The store key depends on whether an object named `isCountDown` is present in the
			// scene.
			GameObject countDown = GameObject.Find("isCountDown");
			if (countDown == null) {
				opt.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
			} else {
				opt.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY_COUNTDOWN");
			}
			OpenIAB.init(opt);
		}
	}

	void OnEnable()
	{
		OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumeSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumeFailedEvent;

		OpenIAB.mapSku(SKU_PREMIUM, OpenIAB_Android.STORE_GOOGLE, "sku_premium_android");
		OpenIAB.mapSku(SKU_PREMIUM, OpenIAB_iOS.STORE, "sku_premium_ios");
	}

	public void OnBillingSupportedEvent() {
		// The answer arrives in `OnQueryInventorySucceededEvent` or `OnQueryInventoryFailedEvent`.
		OpenIAB.queryInventory(new string[] { SKU_PREMIUM });
		if (noAdsButton != null) {
			noAdsButton.SetActive (true);
			shopEnabled = true;
		}
	}

	public void OnBillingNotSupportedEvent(string error) {
	}

	public void OnQueryInventorySucceededEvent(Inventory inventory) {
		Purchase purchaseProduct = inventory.GetPurchase (SKU_PREMIUM);
		// `PurchaseState` 0 counts as owned: the unlock is applied, stored and reported, then
		// scene 0 is reloaded.
		if (purchaseProduct != null && purchaseProduct.PurchaseState == 0) {
			shopEnabled = false;
			if (noAdsButton != null) {
				noAdsButton.SetActive(false);
			}
			AdsController.adsEnabled = false;
			PlayerPrefs.SetInt("LevelsOpen", Manager.NUM_LEVELS);
			SecurePlayerPrefs.SetString("SETTINGS", "NO_ADS_ALL_LEVELS_UNLOCKED");
			FirebaseAnalytics.SetUserProperty("no_ads", "1");
			SceneManager.LoadScene (0);
		} else {
			// Premium is not owned, so ads stay on and the shop button is offered.
			AdsController.adsEnabled = true;
			shopEnabled = true;
			if (noAdsButton != null) {
				noAdsButton.SetActive (true);
			}
		}
	}

	public void OnQueryInventoryFailedEvent(string error) {
	}

	public void OnPurchaseSucceededEvent(Purchase purchase) {
		string devPayload = SecurePlayerPrefs.GetString ("DEV_PAYLOAD", string.Empty);
		// Unlocks only when the payload equals the non-empty one stored by `PurchasePremium`, the
		// state is 0 and the SKU is premium; any other purchase is ignored.
		if (purchase.DeveloperPayload == devPayload && devPayload != string.Empty
		    && purchase.PurchaseState == 0 && purchase.Sku == SKU_PREMIUM) {
			shopEnabled = false;
			AdsController.adsEnabled = false;
			PlayerPrefs.SetInt("LevelsOpen", Manager.NUM_LEVELS);
			SecurePlayerPrefs.SetString("SETTINGS", "NO_ADS_ALL_LEVELS_UNLOCKED");
			FirebaseAnalytics.SetUserProperty("no_ads", "1");
			FirebaseAnalytics.LogEvent("Shop", "Action", "Premium purchased");
			SceneManager.LoadScene (0);
		} else {
		}
	}

	public void OnPurchaseFailedEvent(int code, string message) {
		// Logs a cancellation for every failure, whatever the code.
		FirebaseAnalytics.LogEvent("Shop", "Action", "Premium purchase canceled");
	}

	public void OnConsumeSucceededEvent(Purchase purchase) {
	}

	public void OnConsumeFailedEvent(string error) {
	}
	
	public void PurchasePremium() {
		FirebaseAnalytics.LogEvent("Shop", "Action", "Premium purchase started");
		// Four random bytes become a signed int string; for example, bytes 01 00 00 00 give "1" on
		// a little-endian device. The string is stored before the purchase starts so that
		// `OnPurchaseSucceededEvent` can compare against it.
		byte[] payloadBytes = new byte[4];
		using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider ()) {
			rng.GetBytes (payloadBytes);
		}
		string devPayload = System.BitConverter.ToInt32 (payloadBytes, 0).ToString();
		SecurePlayerPrefs.SetString("DEV_PAYLOAD", devPayload);
		OpenIAB.purchaseProduct(SKU_PREMIUM, devPayload);
	}
}
