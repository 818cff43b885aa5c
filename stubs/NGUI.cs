// Stand-in for NGUI, the UI toolkit the menus are built with: the widgets' values that the scripts
// set (label text, sprite name, slider value, localization key) and Localization's reload.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = string.Empty; }

public class UISprite : MonoBehaviour { public string spriteName = string.Empty; }

public class UISlider : MonoBehaviour { public float value; }

public class UILocalize : MonoBehaviour { public string key; }

public static class Localization
{
	public static string language = "English";

	/// <summary>Re-applies each UILocalize to its label. No table is loaded here, so a key shows as
	/// itself, as NGUI shows a missing key.</summary>
	public static void LoadAndSelect (string value)
	{
		language = value;
		foreach (GameObject go in Engine.Objects) {
			UILocalize localize = go.GetComponent<UILocalize> ();
			UILabel label = go.GetComponent<UILabel> ();
			if (localize != null && label != null && !string.IsNullOrEmpty (localize.key)) label.text = localize.key;
		}
	}
}
