/*
 * On every 16th LateUpdate, while winStatus is NONE and a "HUD"-tagged object exists, this casts a
 * ray straight ahead and stores the hit distance in the static gloveDistance. If the ray hits the
 * "Player" layer closer than 0.1 units after second 6, the root's AiAnimation returns to idle.
 */
using UnityEngine;

public class EnemyAnimationControllerScript : MonoBehaviour
{
	RaycastHit hit;
	int layerName;
	public static float gloveDistance;
	public int minLayerMask=11;
	public int maxLayerMask = 12; //layer 11 and 12 = player ,enemy
	int frameCount =0;
	private AiAnimation aiAnimation;
	float tt;

	void Start ()
	{
		layerName = LayerMask.NameToLayer ("Player");
		aiAnimation = transform.root.gameObject.GetComponent<AiAnimation> ();
	}

	
	void LateUpdate()
	{
		frameCount++;
		if (frameCount > 15) 
				{
				frameCount = 0;

						int layerMask = minLayerMask << 13;
						// Inverting the shifted value lets the ray hit every layer except the bits
						// set in it.
						layerMask = ~layerMask;
		RaycastHit raycastHit = new RaycastHit();
		
		if(GameConstants.winStatus == GameConstants.WinStatus.NONE && GameObject.FindGameObjectWithTag("HUD")!=null)
		{
				if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out raycastHit, Mathf.Infinity,layerMask ))
						{
							// This is updated for any hit, not only hits on the player.
							gloveDistance = raycastHit.distance;
				if (raycastHit.transform.gameObject.layer == layerName) {
					if (raycastHit.distance < 0.1f && LevelManager.instance.currentSecond > 6) {
						aiAnimation.playIdleAnimation ();
					}
				}
		
			}
		}
	}
	}
}
