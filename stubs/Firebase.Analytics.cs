// Plain stand-in for Firebase Analytics, which can't be reached here: prints each call.
namespace Firebase.Analytics {
	public static class FirebaseAnalytics {
		public static void SetUserProperty (string name, string property) { System.Console.WriteLine ("Analytics property " + name + " = " + property); }
		public static void LogEvent (string name, string parameterName, string parameterValue) { System.Console.WriteLine ("Analytics event " + name + ": " + parameterName + " = " + parameterValue); }
	}
}
