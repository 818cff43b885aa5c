using UnityEngine;

/// <summary>
/// The opponent's state.
/// </summary>
public class AiScript : MonoBehaviour {

	public enum enemyState { fighting, breathing }
	public static enemyState enemyCurrentState;
}
