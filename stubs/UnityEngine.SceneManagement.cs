// Plain stand-in for the Unity engine's scenes: one open scene, a list of its objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		internal static List<GameObject> objects = new List<GameObject> ();
		static Scene active;

		public static Scene GetActiveScene () { return active; }

		// Destroys the open scene's objects and opens scene sceneBuildIndex, empty: its objects are the caller's to make.
		public static void LoadScene (int sceneBuildIndex) {
			foreach (GameObject o in objects.ToList ()) Object.Destroy (o);
			active.buildIndex = sceneBuildIndex;
			Debug.Log ("LoadScene " + sceneBuildIndex);
		}
	}
}
