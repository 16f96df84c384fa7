/*
 * Offers a rewarded video for the current level. The panel hides itself when the level is already
 * open, swaps to a loading panel while the video is requested, and shows an error panel if the
 * video fails.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;
using Fyber;

public class SkipPanel : MonoBehaviour {

	public GameObject panel;
	public GameObject loadingPanel;
	public GameObject errorPanel;

	// Use this for initialization
	void Start () {
		int LevelsOpen = PlayerPrefs.GetInt ("LevelsOpen", 0);
		// An index at or below `LevelsOpen` means the level is already open; for example, index 3
		// with `LevelsOpen` 5 hides the panel.
		if (SceneManager.GetActiveScene ().buildIndex <= LevelsOpen) {
			gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnApplicationPause(bool isPaused) {
		// Pausing the app clears a visible loading panel.
		if (isPaused && loadingPanel != null && loadingPanel.activeInHierarchy) {
			loadingPanel.SetActive (false);
		}
	}

	public void OpenPanel() {
		panel.SetActive (true);
	}

	public void ClosePanel() {
		panel.SetActive (false);
		if (errorPanel.activeInHierarchy) {
			errorPanel.SetActive (false);
		}
	}

	public void ShowVideo() {
		GameObject.Find ("AdsController").GetComponent<AdsController> ().showRewardedVideo (OnVideoFailed);
		panel.SetActive (false);
		loadingPanel.SetActive (true);
	}
	
	private void OnVideoFailed() {
		loadingPanel.SetActive (false);
		errorPanel.SetActive (true);
	}

}
