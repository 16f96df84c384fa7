/*
 * Shows a rewarded video through the ad network. When it is watched to the end, this opens one
 * more level and loads scene 1. Awake publishes the live instance in Instance. adsEnabled is a
 * static flag that other code reads and sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fyber;

public class AdsController : MonoBehaviour {

	public static bool adsEnabled = true;

	public static AdsController Instance;

	void Awake () {
		Instance = this;
	}

	public void showRewardedVideo (System.Action onFailed) {
		// Request answers on a later frame, so onFailed runs at least one frame after the call,
		// never inside it.
		StartCoroutine (RewardedVideo.Request (available => {
			if (available) {
				RewardedVideo.Show (OnVideoClosed);
			} else {
				onFailed ();
			}
		}));
	}

	// Watched to the end: the next level opens, as when the wait is over.
	private void OnVideoClosed (bool watchedToEnd) {
		if (watchedToEnd) {
			PlayerPrefs.SetString ("last_play_timestamp", string.Empty);
			PlayerPrefs.SetInt ("LevelsOpen", PlayerPrefs.GetInt ("LevelsOpen", 1) + 1);
			SceneManager.LoadScene (1);
		}
	}
}
