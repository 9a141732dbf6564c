// Stands in for the Unity engine's UnityEngine.UI, done plainly.
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class Button : MonoBehaviour {
		public bool interactable = true;
	}

	public class Dropdown : MonoBehaviour {
		public List<string> options = new List<string>();
		public int value = 0;
		/// <summary>
		/// Unity's captionText is a Text component; this stub keeps a string.
		/// </summary>
		public string captionText = "";

		public void ClearOptions() {
			options.Clear();
		}
		public void AddOptions(List<string> new_options) {
			options.AddRange(new_options);
		}
		public void RefreshShownValue() {
			captionText = value < options.Count ? options[value] : "";
		}
	}
}
