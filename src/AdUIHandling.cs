/*
 * Keeps on-screen test buttons across scenes; each button sets AdConstants.currentState and then
 * asks the AdManager on the UI-tagged object to react through ChangeState.
 */
using UnityEngine;

public class AdUIHandling : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad (this);
	}
	
	void Start () {
	
	}

	void Update () {
	
	}
	
	void OnGUIs()
	{
		// The state must be written before ChangeState runs, because ChangeState reads it from
		// AdConstants instead of taking it as an argument.
		if (GUI.Button (new Rect (0, 0, Screen.width, 70), "OnMainMenu"))
		{
			AdConstants.currentState = AdConstants.States.OnMainMenu;
			GameObject.FindGameObjectWithTag("UI").GetComponent<AdManager>().ChangeState();
			Debug.Log ("onMainMenu");
		}
		if (GUI.Button (new Rect (0, 80, Screen.width, 70), "OnPlaying"))
		{
			AdConstants.currentState = AdConstants.States.OnPlaying;
			GameObject.FindGameObjectWithTag("UI").GetComponent<AdManager>().ChangeState();
			Debug.Log ("OnPlaying");
		}
		if (GUI.Button (new Rect (0, 160, Screen.width, 70), "OnPause"))
		{
			AdConstants.currentState = AdConstants.States.OnPause;
			GameObject.FindGameObjectWithTag("UI").GetComponent<AdManager>().ChangeState();
			Debug.Log ("OnPause");
		}
		if (GUI.Button (new Rect (0, 250, Screen.width, 70), "OnGameOber"))
		{
			AdConstants.currentState = AdConstants.States.OnGameOver;
			GameObject.FindGameObjectWithTag("UI").GetComponent<AdManager>().ChangeState();
			Debug.Log ("OnPause");
		}
	}
}
