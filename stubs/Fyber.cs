// Plain stand-in for the Fyber ad network, which there is none of here: no rewarded video is available
// unless a test's own call sets available.
using System;
using System.Collections;

namespace Fyber {
	public static class RewardedVideo {
		public static bool available;

		// A coroutine: the network answers whether a video can be shown on a later frame.
		public static IEnumerator Request (Action<bool> onAnswer) {
			yield return null;
			onAnswer (available);
		}

		// Plays the video; onClosed is told whether it was watched to the end, as a video shown here always is.
		public static void Show (Action<bool> onClosed) {
			available = false;
			onClosed (true);
		}
	}
}
