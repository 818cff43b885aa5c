using UnityEngine;

/// <summary>
/// The fight's HUD (tagged "HUD"): the combo bar shows the player's combo stamina, and ComboStamina
/// is the combo indicator.
/// </summary>
public class HUDMenu : MonoBehaviour {

	public static HUDMenu Share;
	public UISlider playerComboBar;
	public GameObject ComboStamina;

	void Awake () {
		Share = this;
	}

	void Update () {
		playerComboBar.value = GameConstants.playerComboStamina;
	}
}
