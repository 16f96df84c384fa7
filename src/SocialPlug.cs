/*
 * Offers three store-promotion actions for the game: an Android share intent, a tweet-compose page
 * and a direct store link, all built from AndroidBundleID and AppName. Start settles those two
 * values first, so the buttons should only be used after it runs. isProcessing keeps ShareText
 * from running twice at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SocialPlug : MonoBehaviour
{

	private bool isProcessing;
	private const string Address = "http://twitter.com/intent/tweet";

	private string AndroidBundleID = "com.garnoro.physicsdrop.gravity";
	private string iTunesIDNumber = "1154046920";
	private string AppName = "Physics Drop Gravity";

	public void Start() {
		// An object named "isCountDown" in the scene switches both the bundle ID and the app name
		// to the alternate edition.
		GameObject countDown = GameObject.Find("isCountDown");
		if (countDown != null) {
			AndroidBundleID = "com.garnoro.physicsdrop.countdown";
			AppName = "Physics Drop Countdown";
		}
	}

	public void ShareButton()
	{
		
		if (!isProcessing)
		StartCoroutine(ShareText());
	}

	public IEnumerator ShareText()
	
		
	{
		
		isProcessing = true;
		
		// The flag stays set during this one-frame wait, so repeat taps in that frame are dropped
		// by ShareButton.
		yield return new WaitForEndOfFrame();
		if (!Application.isEditor) { 
			// Builds an ACTION_SEND intent with the store link as plain text and starts it from
			// Unity's current activity.
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), "You should try '" + AppName + "' on Google Play https://play.google.com/store/apps/details?id=" + AndroidBundleID);
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
		
		} 
		isProcessing = false;
		
	}

	public void Sharetweet()
	{
		// Each query value is URL-escaped before it is appended to the tweet-intent address.
		Application.OpenURL(
			Address + "?text="	+ 
			WWW.EscapeURL("Come check out '" + AppName + "' on Google Play https://play.google.com/store/apps/details?id=" + AndroidBundleID) 	+ 
			"&amp;url="                            	+ 
			WWW.EscapeURL("\t")	+ 
			"&amp;related="                       	+ 	
			WWW.EscapeURL("\t")	+ 	                 	
			"&amp;lang="                           	+ 
			WWW.EscapeURL("en"));
	}

	public void RateButton()
	{
		Application.OpenURL("market://details?id="+AndroidBundleID);
	}


}
