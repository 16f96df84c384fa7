/*
 * Runs the same countdown as Timer, but restarts each time the object is enabled and applies from
 * level 1 upward. It shows a title and a compact hours, minutes and seconds string instead of the
 * raw TimeSpan, and has no video button. When the count reaches zero, the scene at build index 1
 * is loaded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class Timer2 : MonoBehaviour {

	public Text textTimer;
	public Text textTimerTitle;
	public GameObject errorPanel;
	
	private long seconds;

	// Use this for initialization
	void OnEnable () {
		
		string timestampstr = PlayerPrefs.GetString ("last_play_timestamp", string.Empty);
		long timestamp = timestampstr == string.Empty ? -1 : Convert.ToInt64(timestampstr);
		int LevelsOpen = PlayerPrefs.GetInt ("LevelsOpen", 1);
		seconds = timestamp - DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
		if (LevelsOpen >= 1 && LevelsOpen < Manager.NUM_LEVELS && timestamp != -1) {
			if (seconds <= 0) {
				PlayerPrefs.SetString("last_play_timestamp", string.Empty);
				PlayerPrefs.SetInt("LevelsOpen", LevelsOpen + 1);
				textTimer.enabled = false;
				textTimerTitle.enabled = false;
			} else {
				textTimer.text = getTimeString(seconds);
				textTimer.enabled = true;
				textTimerTitle.enabled = true;
			}
			StartCoroutine(SetTimerText());
		} else {
			textTimer.enabled = false;
			textTimerTitle.enabled = false;
		}
	}

	private IEnumerator SetTimerText() {
		while(true) {
			seconds--;
			textTimer.text = getTimeString(seconds);
			yield return new WaitForSecondsRealtime(1);
			// The check comes after the one-second real-time wait. With seconds at 1, it drops to
			// 0, the text reads "00m 00s" for a second, and then the scene loads.
			if (seconds == 0) {
				textTimer.enabled = false;
				textTimerTitle.enabled = false;
				SceneManager.LoadScene (1);
				break;
			}
		}
	}

	/// <summary>
	/// Only the Hours, Minutes and Seconds components are used: 3599 gives "59m 59s" and 3661 gives
	/// "01h 01m 01s".
	/// </summary>
	private string getTimeString(long seconds) {
		TimeSpan t = TimeSpan.FromSeconds (seconds);
		if (t.Hours > 0) {
			return string.Format ("{0:D2}h {1:D2}m {2:D2}s", t.Hours, t.Minutes, t.Seconds);
		} else {
			return string.Format ("{0:D2}m {1:D2}s", t.Minutes, t.Seconds);
		}
	}

	public void CloseErrorPanel() {
		errorPanel.SetActive (false);
	}
	
}
