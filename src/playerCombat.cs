using UnityEngine;

/// <summary>
/// The player's moves (on the object tagged "MyPlayer"): each plays its state on the player's
/// Animator, whose "attack" bool stays true while a punch plays.
/// </summary>
public class playerCombat : MonoBehaviour {

	public enum playerState { defensive, offensive }
	public static playerState playerCurrentState;
	public bool canAct = true;

	public void CallAttack (string attackName) {
		Animator animator = GetComponent<Animator> ();
		animator.Play (attackName);
		animator.SetBool ("attack", true);
	}

	// block_1 raises the guard; block_3 lowers it and clears the punches it took.
	public void CallDefense (string defenseName) {
		GetComponent<Animator> ().Play (defenseName);
		if (defenseName == "block_1") {
			playerAnimation.isCovered = true;
		} else if (defenseName == "block_3") {
			playerAnimation.isCovered = false;
			playerAnimation.totalPunchDefended = 0;
		}
	}
}
