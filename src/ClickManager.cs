using UnityEngine;

/// <summary>
/// Tells a double tap: a tap within 0.2 s (the single tap's wait) of the one before.
/// </summary>
public class ClickManager : MonoBehaviour {

	public static ClickManager instance;
	float lastClickTime = -1f;

	void Awake () {
		instance = this;
	}

	public bool DoubleClick () {
		bool isDouble = Time.time - lastClickTime < 0.2f;
		lastClickTime = Time.time;
		return isDouble;
	}
}
