/*
 * Turns the player's button presses, releases and swipes into combat calls on the playerCombat
 * component of the object tagged "MyPlayer". The release handlers compare the pointer position
 * saved at press time with the one at release to choose a hook, an uppercut, a double punch or a
 * delayed single jab or cross. Each attack goes through when canAct is true and the Animator's
 * "attack" flag is clear, so a new punch cannot start while one is playing. In tutorial modes each
 * of those attacks also sends a message naming the move. Outside tutorials, Update shows the combo
 * stamina HUD when the combo can be used, and it drops the guard once too many punches have been
 * defended. Start caches the player, enemy and their components, so it must run before any
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
public class ActionSwipeListener : MonoBehaviour
{

		private playerCombat playerCombatScript;
		private playerAnimation playeranimation;

	//====for combo
		public int clickCount;
		public int totalCombo;
		public Vector3 initialPosition;
		public Vector3 finalPosition;
		public float swipeDistanceY;
		public float swipeDistanceX;
		public bool hasTouched = false;
		public bool leftShield;
		public bool rightShield;
		public bool isBlocked;
		float blockTime;

		float playerEnemyGap;
		GameObject player;
		GameObject enemy;

		public GameObject comboButton;

public GameObject defendButton;
		void Start ()
		{
				comboButton.SetActive (false);
				// If no object carries the "MyPlayer" tag, the find returns null and GetComponent
				// throws. Both tags must exist in the scene when Start runs.
				playerCombatScript = GameObject.FindGameObjectWithTag ("MyPlayer").GetComponent<playerCombat> ();
				playeranimation = GameObject.FindGameObjectWithTag ("MyPlayer").GetComponent<playerAnimation> ();
				player = GameObject.FindGameObjectWithTag ("MyPlayer");
				enemy = GameObject.FindGameObjectWithTag ("OponentTeam");
		}

		void Update ()
		{	
		if( GameConstants.mode != GameConstants.GameMode.TUTORIAL   && !GameConstants.QuickMatch_Tutorial ){
			// The combo check applies only while currentSecond is 30 or less, or 50 or more. At
			// 40, for example, the stamina indicator is always hidden.
			if(LevelManager.instance.currentSecond >= 50 || LevelManager.instance.currentSecond <= 30){
				// The combo needs enemy life above 5, an enemy that is not in its breathing state,
				// and a combo bar above 0.95. When the combo is ready, the player's state is
				// forced to offensive on every frame.
				if(GameConstants.enemyLife>5 &&   AiScript.enemyCurrentState !=AiScript.enemyState.breathing    && HUDMenu.Share.playerComboBar.value >0.95){
					playerCombat.playerCurrentState = playerCombat.playerState.offensive;
					HUDMenu.Share.ComboStamina.SetActive(true);
				}
				else{
					HUDMenu.Share.ComboStamina.SetActive(false);
				}
			}
			else{
				HUDMenu.Share.ComboStamina.SetActive(false);
			}
		}

			if (playerAnimation.isCovered) {
					// The comparison is strictly greater. With a limit of 3, the guard breaks on
					// the fourth defended punch, through the same path as releasing the block
					// button.
					if (playerAnimation.totalPunchDefended > GameConstants.totalPunchesDefendable) {
							blockReleased ();
					}
			}
	
		playerEnemyGap = Vector3.Distance (enemy.transform.position, player.transform.position);
		}
		/// <summary>
		/// This is the pattern for every attack method below: return silently unless canAct is true
		/// and isPlayingPunchAnimation is false. The tutorial message goes to this GameObject's
		/// components through SendMessage, which by default logs an error if nothing receives it.
		/// </summary>
		public void AttackJab() {
				if (playerCombatScript.canAct) {
						if (!isPlayingPunchAnimation ()) {
								playerCombatScript.CallAttack ("jab");
								if (GameConstants.mode == GameConstants.GameMode.TUTORIAL || GameConstants.QuickMatch_Tutorial) {
										SendMessage ("jabPerformed");
								}
				
						}
				}
		
		}

		public void AttackCross ()
		{
				if (playerCombatScript.canAct) {

						if (!isPlayingPunchAnimation ()) {
								playerCombatScript.CallAttack ("cross");
								if (GameConstants.mode == GameConstants.GameMode.TUTORIAL || GameConstants.QuickMatch_Tutorial) {
										SendMessage ("crossPerformed");
								}
						}
				}
		}

		public void AttackUpperCutLeft() {
				if (playerCombatScript.canAct) {
						if (!isPlayingPunchAnimation ()) {
								playerCombatScript.CallAttack ("uppercutleft");
								if (GameConstants.mode == GameConstants.GameMode.TUTORIAL || GameConstants.QuickMatch_Tutorial) {
										
										SendMessage ("upperCutLeftPerformed");
								}
						}
				}
		}

		public void AttackUpperCutRight() {
				if (playerCombatScript.canAct) {
						if (!isPlayingPunchAnimation ()) {
								playerCombatScript.CallAttack ("uppercutright");
								if (GameConstants.mode == GameConstants.GameMode.TUTORIAL || GameConstants.QuickMatch_Tutorial) {
										SendMessage ("upperCutRightPerformed");
								}
						}
				}

		}

		public void attackDoublePunch ()
		{
				if (playerCombatScript.canAct) {
						if (!isPlayingPunchAnimation ()) {
								playerCombatScript.CallAttack ("double_punch");
								if (GameConstants.mode == GameConstants.GameMode.TUTORIAL || GameConstants.QuickMatch_Tutorial) {
										SendMessage ("doubleTapPerformed");
								}
						}
				}
		}

		public void AttackSwipe ()
		{

				if (playerCombatScript.canAct) {
						if (!isPlayingPunchAnimation ()) {
								playerCombatScript.CallAttack ("hook_left");
								if (GameConstants.mode == GameConstants.GameMode.TUTORIAL || GameConstants.QuickMatch_Tutorial) {
					
										SendMessage ("hookLeftPerformed");
								}
						}
				}
		}

		public void AttackSwipeRight() {

				if (playerCombatScript.canAct) {
						if (!isPlayingPunchAnimation ()) {
								playerCombatScript.CallAttack ("hook_Right");
								if (GameConstants.mode == GameConstants.GameMode.TUTORIAL || GameConstants.QuickMatch_Tutorial) {
											SendMessage ("hookRightPerformed");
								}
						}
				}
		}

		/// <summary>
		/// Stamina is zeroed and the indicator hidden only when the combo punch is actually issued.
		/// Unlike the other attacks, this one sends no tutorial message.
		/// </summary>
		public void AttackCombo ()
		{

				if (playerCombatScript.canAct) {
						if (!isPlayingPunchAnimation ()) {
								playerCombatScript.CallAttack ("Combo_Punch");
								GameConstants.playerComboStamina = 0;
								HUDMenu.Share.ComboStamina.SetActive (false);
						}
				}
		
	}
		/// <summary>
		/// This call ignores canAct and the running animation, so it can interrupt anything.
		/// </summary>
		public void AttackCovered()
		{
			playerCombatScript.CallAttack ("block_2");
		}

		/// <summary>
		/// This only counts combo inputs and starts no attack.
		/// </summary>
		public void ComboAttack() {
				if (playerCombatScript.canAct) {
						if (!isPlayingPunchAnimation ()) {
								totalCombo++;
						}
				}
		
		}

	public void rightEndClicked() {
		AttackCross ();
	}
	public void leftEndClicked() {
		AttackJab ();
	}
		public void rightEndSwipePressed() {
				// Both button ends share initialPosition. A press on one end followed by a release
				// on the other measures across both.
				initialPosition = Input.mousePosition;
		}

		/// <summary>
		/// For example, a press at (100,100) and a release at (130,105) give X=30 and Y=5, so a
		/// right hook plays. A release at (103,104) moves less than 10 on both axes and counts as a
		/// tap. A second tap that DoubleClick accepts fires a double punch and cancels the pending
		/// cross. Otherwise the cross waits 0.2 s so that a second tap can cancel it. Equal
		/// distances, such as 20 and 20, also fall through to the tap path.
		/// </summary>
		public void rightEndSwipeReleased() {
				finalPosition = Input.mousePosition;
				swipeDistanceY = Mathf.Abs (finalPosition.y - initialPosition.y);
				swipeDistanceX = Mathf.Abs (finalPosition.x - initialPosition.x);


				if (swipeDistanceX > swipeDistanceY && swipeDistanceX > 10) {
						AttackSwipeRight ();
				} else if (swipeDistanceY > swipeDistanceX && swipeDistanceY > 10) {
						AttackUpperCutRight ();
				} else if (ClickManager.instance.DoubleClick ()) {
					attackDoublePunch();
					CancelInvoke("rightEndClicked");
				}
				else{
					Invoke("rightEndClicked",0.2f);
				}
		
		}

	public void doublePunchAttacked(){
		attackDoublePunch ();
	}

		public void leftEndSwipePressed() {
				initialPosition = Input.mousePosition;
		}

		/// <summary>
		/// This mirrors the right end, with a left hook, a left uppercut and a delayed jab.
		/// </summary>
		public void leftEndSwipeReleased() {
				finalPosition = Input.mousePosition;
				swipeDistanceY = Mathf.Abs (finalPosition.y - initialPosition.y);
				swipeDistanceX = Mathf.Abs (finalPosition.x - initialPosition.x);


				if (swipeDistanceX > swipeDistanceY && swipeDistanceX > 10) {
						AttackSwipe ();
				} else if (swipeDistanceY > swipeDistanceX && swipeDistanceY > 10) {	
						AttackUpperCutLeft ();
				} else if (ClickManager.instance.DoubleClick ()) {
					attackDoublePunch ();
					CancelInvoke("leftEndClicked");
				}
				else{
					Invoke("leftEndClicked",0.2f);
				}
		
		}	

	public void blockPressed() {
		isBlocked = true;
		playerCombatScript.CallDefense("block_1");
	}
	/// <summary>
	/// Resets isBlocked and blockTime and plays "block_3", whether the block was released by the
	/// player or broken in Update.
	/// </summary>
	public void blockReleased() {
		isBlocked = false;
		playerCombatScript.CallDefense("block_3");
		blockTime = 0;
	}

		/// <summary>
		/// The Animator is looked up on every call. Its "attack" bool stands for a punch in
		/// progress.
		/// </summary>
		public bool isPlayingPunchAnimation() {
			Animator animator = playeranimation.gameObject.GetComponent<Animator> ();

		return animator.GetBool ("attack");

}
}//class bracket
