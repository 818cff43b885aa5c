/*
 * Drives the fight scene through Run commands and ActionSwipeListener entry points, then reads the
 * player's Animator state and static game fields. xUnit builds a new instance for each test, so
 * the constructor resets the shared static fields before loading the scene. Otherwise values such
 * as win status or guard counts would carry over between tests. Tap, Swipe, EndPunch and
 * OutOfReach wrap the input, and most checks follow a wait because punches and guard changes take
 * effect in later frames.
 */
using UnityEngine;
using Xunit;

public class FightTests : HostTest
{
	public FightTests ()
	{
		GameConstants.mode = GameConstants.GameMode.QUICK_MATCH;
		GameConstants.QuickMatch_Tutorial = false;
		GameConstants.winStatus = GameConstants.WinStatus.NONE;
		GameConstants.playerComboStamina = 0;
		AiScript.enemyCurrentState = AiScript.enemyState.fighting;
		playerAnimation.isCovered = false;
		playerAnimation.totalPunchDefended = 0;
		Run ("load fight", "wait 0.1");
	}

	/// <summary>
	/// The Animator is looked up on each use, so it always belongs to the scene the constructor
	/// loaded.
	/// </summary>
	static Animator Player { get { return Get<Animator> ("Player"); } }

	// Out of reach, no glove meets the other fighter, so a punch plays on.
	void OutOfReach () { Run ("move Opponent 0 0 9"); }

	/// <summary>
	/// Press and release with no pointer move in between, so there is no swipe distance.
	/// </summary>
	void Tap (string side) { Run ("call ActionSwipeListener." + side + "EndSwipePressed", "call ActionSwipeListener." + side + "EndSwipeReleased"); }

	void EndPunch () { Run ("call playerAnimation.playIdleAnimation"); }

	[Fact]
	public void LeftTapJabsAfterTheWait ()
	{
		OutOfReach ();
		Tap ("left");
		// Still idle right after the tap, because the single punch waits and leaves time for a
		// second tap.
		Assert.Equal ("idle", Player.state);

		Run ("wait 0.3");
		Assert.Equal ("jab", Player.state);
	}

	[Fact]
	public void GloveMeetingTheOpponentEndsThePunchSoTheNextTapLands ()
	{
		// The cross is dropped while the jab plays. Within reach, the glove meeting the opponent
		// clears attack, so the later cross plays.
		Run ("call ActionSwipeListener.AttackJab", "call ActionSwipeListener.AttackCross");
		Assert.Equal ("jab", Player.state);

		Run ("wait 1");
		Assert.False (Player.GetBool ("attack"));
		Run ("call ActionSwipeListener.AttackCross");
		Assert.Equal ("cross", Player.state);
	}

	void Swipe (string side, int right, int up)
	{
		EndPunch ();
		// The press is at (100, 100) and the release is offset by right and up. That offset picks
		// the move.
		Run ("pointer 100 100", "call ActionSwipeListener." + side + "EndSwipePressed",
			"pointer " + (100 + right) + " " + (100 + up), "call ActionSwipeListener." + side + "EndSwipeReleased");
	}

	[Fact]
	public void SwipesOverTenPixelsHookWhenWideAndUppercutWhenTall ()
	{
		// 30 across and 5 up is wider than tall, so a hook. 5 across and 30 up is an uppercut.
		// Right swipes use negative offsets. A 10-pixel swipe is not over ten, so the player stays
		// idle.
		Swipe ("left", 30, 5);
		Assert.Equal ("hook_left", Player.state);
		Swipe ("left", 5, 30);
		Assert.Equal ("uppercutleft", Player.state);
		Swipe ("right", -30, 5);
		Assert.Equal ("hook_Right", Player.state);
		Swipe ("right", 5, -30);
		Assert.Equal ("uppercutright", Player.state);
		Swipe ("right", 10, 0);
		Assert.Equal ("idle", Player.state);
	}

	[Theory]
	[InlineData ("left")]
	[InlineData ("right")]
	public void SecondTapWithinTheWaitDoublePunchesAndCancelsTheSingle (string side)
	{
		OutOfReach ();
		Tap (side);
		// A second release within the wait plays double_punch. After EndPunch and 0.4 s, the
		// cancelled single punch does not play.
		Run ("call ActionSwipeListener." + side + "EndSwipeReleased");
		Assert.Equal ("double_punch", Player.state);

		EndPunch ();
		Run ("wait 0.4");
		Assert.Equal ("idle", Player.state);
	}

	[Fact]
	public void MovesAreDroppedWhilePunchingOrUnableToAct ()
	{
		OutOfReach ();
		Run ("call ActionSwipeListener.AttackJab", "call ActionSwipeListener.AttackCombo");
		Assert.Equal ("jab", Player.state);

		EndPunch ();
		// With canAct false, the swipe and the double punch are dropped, but the guard still plays
		// block_2.
		Get<playerCombat> ("Player").canAct = false;
		Run ("call ActionSwipeListener.AttackSwipe", "call ActionSwipeListener.attackDoublePunch");
		Assert.Equal ("idle", Player.state);
		Run ("call ActionSwipeListener.AttackCovered");
		Assert.Equal ("block_2", Player.state);
	}

	[Fact]
	public void GuardRisesAndFallsAndDropsPastItsLimit ()
	{
		OutOfReach ();
		Run ("call ActionSwipeListener.blockPressed");
		Assert.Equal ("block_1", Player.state);
		Assert.True (playerAnimation.isCovered);

		// Exactly at the limit the guard holds. One more defended punch drops it to block_3,
		// clears isCovered and resets the count to 0.
		playerAnimation.totalPunchDefended = GameConstants.totalPunchesDefendable;
		Run ("wait 0.1");
		Assert.True (playerAnimation.isCovered);

		playerAnimation.totalPunchDefended++;
		Run ("wait 0.1");
		Assert.Equal ("block_3", Player.state);
		Assert.False (playerAnimation.isCovered);
		Assert.Equal (0, playerAnimation.totalPunchDefended);
	}

	[Fact]
	public void ComboShowsOnlyWhenItsConditionsHoldAndSpendsTheStamina ()
	{
		GameObject indicator = HUDMenu.Share.ComboStamina;
		// Full stamina shows the indicator and switches a defensive player to offensive. The
		// indicator hides at second 40 but shows at 50, and hides at enemy life 5, with a
		// breathing enemy, or at stamina 0.95.
		playerCombat.playerCurrentState = playerCombat.playerState.defensive;
		GameConstants.playerComboStamina = 1;
		Run ("wait 0.1");
		Assert.True (indicator.activeSelf);
		Assert.Equal (playerCombat.playerState.offensive, playerCombat.playerCurrentState);

		LevelManager.instance.currentSecond = 40;
		Run ("wait 0.1");
		Assert.False (indicator.activeSelf);
		LevelManager.instance.currentSecond = 50;
		Run ("wait 0.1");
		Assert.True (indicator.activeSelf);

		GameConstants.enemyLife = 5;
		Run ("wait 0.1");
		Assert.False (indicator.activeSelf);
		GameConstants.enemyLife = 100;
		AiScript.enemyCurrentState = AiScript.enemyState.breathing;
		Run ("wait 0.1");
		Assert.False (indicator.activeSelf);
		AiScript.enemyCurrentState = AiScript.enemyState.fighting;
		GameConstants.playerComboStamina = 0.95f;
		Run ("wait 0.1");
		Assert.False (indicator.activeSelf);

		GameConstants.playerComboStamina = 1;
		Run ("wait 0.1", "call ActionSwipeListener.AttackCombo");
		Assert.Equal ("Combo_Punch", Player.state);
		// The combo spends all the stamina, down to 0, so the indicator hides.
		Assert.Equal (0, GameConstants.playerComboStamina);
		Assert.False (indicator.activeSelf);
	}

	// Both fighters punch, then a second passes: over 16 frames, so each glove has looked once.
	void BothPunch (Animator opponent)
	{
		EndPunch ();
		opponent.Play ("jab");
		Run ("call ActionSwipeListener.AttackJab", "wait 1");
	}

	[Fact]
	public void GlovesEndPunchesWithinReachAfterSecondSixWithTheHUDAndNoWinner ()
	{
		Animator opponent = Get<Animator> ("Opponent");
		// At second 4 only the player's jab is cut. By second 7 the opponent's jab ends too.
		LevelManager.instance.currentSecond = 4;
		BothPunch (opponent);
		Assert.Equal ("idle", Player.state);
		Assert.Equal ("jab", opponent.state);

		LevelManager.instance.currentSecond = 7;
		Run ("wait 1");
		Assert.Equal ("idle", opponent.state);

		// Just out of reach: the opponent's glove 0.11 from the player, the player's sphere 0.21
		// from the opponent.
		Run ("move Opponent 0 0 2.06");
		BothPunch (opponent);
		Assert.Equal ("jab", Player.state);
		Assert.Equal ("jab", opponent.state);

		// Back in reach, but a set winner, and then an inactive HUD, leave both jabs playing.
		Run ("move Opponent 0 0 2");
		GameConstants.winStatus = GameConstants.WinStatus.WIN;
		BothPunch (opponent);
		Assert.Equal ("jab", Player.state);
		Assert.Equal ("jab", opponent.state);

		GameConstants.winStatus = GameConstants.WinStatus.NONE;
		Find ("HUD").SetActive (false);
		BothPunch (opponent);
		Assert.Equal ("jab", Player.state);
		Assert.Equal ("jab", opponent.state);
	}

	[Fact]
	public void RaycasterCrossFadesEitherFighterToIdleWithinOneUnit ()
	{
		// At 2.2 the raycaster sets no clip. At 2 it cross-fades the player to idle_1, and a glove
		// on the opponent does the same for the opponent.
		Run ("add Player Animation", "add PlayerGlove RaycasterScript", "move Opponent 0 0 2.2", "wait 0.1");
		Assert.Null (Get<Animation> ("Player").clip);

		Run ("move Opponent 0 0 2", "wait 0.1");
		Assert.Equal ("idle_1", Get<Animation> ("Player").clip);

		Run ("add Opponent Animation", "add OpponentGlove RaycasterScript", "wait 0.1");
		Assert.Equal ("idle_1", Get<Animation> ("Opponent").clip);
	}

	[Fact]
	public void TutorialMovesAreReportedBySendMessage ()
	{
		GameConstants.QuickMatch_Tutorial = true;
		Run ("call ActionSwipeListener.AttackJab");
		// This log line appears when SendMessage finds no receiver, so it shows that the tutorial
		// message was sent.
		Assert.Contains ("SendMessage jabPerformed has no receiver!", Output);
	}
}
