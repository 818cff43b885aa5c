using UnityEngine;

/// <summary>
/// The round (fight scene): its clock in whole seconds.
/// </summary>
public class LevelManager : MonoBehaviour {

	public static LevelManager instance;
	public int currentSecond;
	float secondStartTime;

	void Awake () {
		instance = this;
		GameConstants.enemyLife = 100;
	}

	void Start () {
		secondStartTime = Time.time;
	}

	void Update () {
		while (Time.time - secondStartTime >= 1f) {
			secondStartTime += 1f;
			currentSecond++;
		}
	}
}
