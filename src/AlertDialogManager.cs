using UnityEngine;

/// <summary>
/// The alert dialog (SubMenus/AlertDialog): shows descriptionText, with its close button when
/// enableCloseButton is set. Callers set both before they instantiate it.
/// </summary>
public class AlertDialogManager : MonoBehaviour {

	public static string descriptionText;
	public static bool enableCloseButton;
	public UILabel descriptionLabel;
	public GameObject closeButton;

	void Awake () {
		descriptionLabel.text = descriptionText;
		closeButton.SetActive (enableCloseButton);
	}

	public void closeButtonClicked () {
		Destroy (gameObject);
	}
}
