using UnityEngine;

/// <summary>
/// The player's guard and the end of a punch.
/// </summary>
public class playerAnimation : MonoBehaviour {

	public static bool isCovered;
	public static int totalPunchDefended;

	public void playIdleAnimation () {
		Animator animator = GetComponent<Animator> ();
		animator.Play ("idle");
		animator.SetBool ("attack", false);
	}
}
