/*
 * This mirrors the enemy controller from the player's side. Every 16th LateUpdate it sweeps a
 * sphere of radius 0.75 forward and stores the distance in gloveDistance. When the sweep hits the
 * "Enemy" layer within 0.2 units, playerAnimation returns to idle, with no match-time condition.
 */
using UnityEngine;

public class PlayerAnimationControllerScript : MonoBehaviour
{
	RaycastHit hit;
	int layerName;
	public static float gloveDistance;
	int frameCount = 0;
	private playerAnimation pAnimation;
	void Start ()
	{
		layerName = LayerMask.NameToLayer ("Enemy");
		pAnimation = transform.root.gameObject.GetComponent<playerAnimation> ();
	}
	
	
	void LateUpdate () {
		frameCount ++;
		if (frameCount > 15) {
			frameCount=0;
			int layerMask = 106496;
			
			RaycastHit raycastHit = new RaycastHit ();
			if(GameConstants.winStatus == GameConstants.WinStatus.NONE && GameObject.FindGameObjectWithTag("HUD")!=null){
				if (Physics.SphereCast(transform.position, 0.75f, transform.TransformDirection (Vector3.forward), out raycastHit, Mathf.Infinity, layerMask)) {
					gloveDistance = raycastHit.distance;
					if (raycastHit.transform.gameObject.layer == layerName) {
						if (raycastHit.distance < 0.2f) {
							
							pAnimation.playIdleAnimation ();
						}
					}
				}
			}
		}
	}
}
