using UnityEngine;

public class SecurePlayerPrefs {

	// The values are kept in PlayerPrefs as they are: there is nothing to set up.
	public static void Init () {
	}

	public static string GetString (string key, string defaultValue) {
		return PlayerPrefs.GetString (key, defaultValue);
	}

	public static void SetString (string key, string value) {
		PlayerPrefs.SetString (key, value);
	}
}
