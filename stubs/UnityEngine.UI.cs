// Plain stand-in for the Unity engine's UI text.
namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text;
	}
}
