using UnityEngine;

/// <summary>
/// The header above the menus (tagged "Header"): the settings button and the coins.
/// </summary>
public class HeaderMenuListener : MonoBehaviour {

	public GameObject settingButton;
	public UILabel coinsLabel;

	public void disableSettingButton () {
		settingButton.SetActive (false);
	}

	public void enableSettingButton () {
		settingButton.SetActive (true);
	}

	public void updateCoins () {
		coinsLabel.text = "" + GameConstants.getCoins ();
	}
}
