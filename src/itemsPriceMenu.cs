using UnityEngine;

/// <summary>
/// Shop prices.
/// </summary>
public class itemsPriceMenu : MonoBehaviour {

	// The price of opponent 1 to 8 at its own number (index 0 unused): the stronger, the dearer.
	public static int[] unlockEnemyPrice = { 0, 5000, 4000, 3000, 2500, 2000, 1500, 1000, 500 };
}
