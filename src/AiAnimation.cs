using UnityEngine;

/// <summary>
/// The opponent's animations (on the opponent's root).
/// </summary>
public class AiAnimation : MonoBehaviour {

	public void playIdleAnimation () {
		Animator animator = GetComponent<Animator> ();
		animator.Play ("idle");
		animator.SetBool ("attack", false);
	}
}
