/*
 * Runs the countdown that locks the next level. Start compares a stored timestamp, in whole
 * seconds on the same scale as DateTime.Now.Ticks / TicksPerSecond, with the current time. If the
 * player has reached level 20 but not the last level, it either unlocks the next level at once or
 * shows the time left and a watch-video button while a coroutine counts down. watchVideo requests
 * a rewarded video, and OnVideoFailed swaps the loading panel for the error panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour {

	public Text textTimer;
	public GameObject playVideo;
	public GameObject loadingPanel;
	public GameObject errorPanel;

	private long seconds;
	private bool loadingVideo;

	// Use this for initialization
	void Start () {

		string timestampstr = PlayerPrefs.GetString ("last_play_timestamp", string.Empty);
		long timestamp = timestampstr == string.Empty ? -1 : Convert.ToInt64(timestampstr);
		int LevelsOpen = PlayerPrefs.GetInt ("LevelsOpen", 1);
		// Example: a stored value of 1000 with a current value of 940 leaves seconds = 60. A
		// missing timestamp becomes -1, which skips the branch below.
		seconds = timestamp - DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
		if (LevelsOpen >= 20 && LevelsOpen < Manager.NUM_LEVELS && timestamp != -1) {
			if (seconds <= 0) {
				// Clearing the timestamp and adding one to LevelsOpen unlocks the next level
				// immediately.
				PlayerPrefs.SetString("last_play_timestamp", string.Empty);
				PlayerPrefs.SetInt("LevelsOpen", LevelsOpen + 1);
				textTimer.enabled = false;
				playVideo.SetActive(false);
			} else {
				textTimer.enabled = true;
				playVideo.SetActive(true);
			}
			StartCoroutine(SetTimerText());
		} else {
			textTimer.enabled = false;
			playVideo.SetActive(false);
		}
	}

	private IEnumerator SetTimerText() {
		while(true) {
			seconds--;
			textTimer.text = TimeSpan.FromSeconds (seconds).ToString ();
			yield return new WaitForSecondsRealtime(1);
			if (seconds == 0) {
				textTimer.enabled = false;
				playVideo.SetActive(false);
				SceneManager.LoadScene (1);
				break;
			}
		}
	}

	private void OnVideoFailed() {
		loadingPanel.SetActive (false);
		errorPanel.SetActive (true);
		loadingVideo = false;
	}

	public void watchVideo() {
		if (!loadingVideo) {
			// The flag blocks repeat requests until OnVideoFailed clears it.
			loadingVideo = true;
			loadingPanel.SetActive (true);
			AdsController.Instance.showRewardedVideo (OnVideoFailed);
		}
	}

	public void CloseErrorPanel() {
		errorPanel.SetActive (false);
	}

}
