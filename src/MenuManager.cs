using UnityEngine;

/// <summary>
/// Which menu is showing.
/// </summary>
public class MenuManager : MonoBehaviour {

	public enum MenuState { MAIN_MENU, VERSUS_MENU }
	public static MenuState state;
}
