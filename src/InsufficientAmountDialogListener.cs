using UnityEngine;

/// <summary>
/// The insufficient-coins dialog (SubMenus/InsufficientAmoutDialog). Its confirm button plays a
/// rewarded video, whose complete view earns GameConstants.neededCoins.
/// </summary>
public class InsufficientAmountDialogListener : MonoBehaviour {

	public static string descriptionText;
	public delegate void OnClickEvent ();
	public static event OnClickEvent AlertDialogConfirmButtonClicked;
	public UILabel descriptionLabel;

	void Awake () {
		descriptionLabel.text = descriptionText;
	}

	public void confirmButtonClicked () {
		if (AlertDialogConfirmButtonClicked != null) {
			AlertDialogConfirmButtonClicked ();
		}
		GameObject.FindGameObjectWithTag ("UI").GetComponent<AdController> ().ShowRewardedVideo ();
		Destroy (gameObject);
	}
}
