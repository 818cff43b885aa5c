/*
 * Drives the versus screen through host commands and checks what it shows in each game mode: the
 * opponent's name, flag, rank and stats, the change and buy buttons, coins and unlocks, and the
 * start and back buttons. Each test sets static fields such as the mode, map level or team index
 * before loading the scene. It then presses buttons by calling script methods by name, and reads
 * labels, sprites, active flags and static values.
 */
using UnityEngine;
using Xunit;

public class VersusTests : HostTest
{
	/// <summary>
	/// The mode is set before the load, so the loaded screen is built for it.
	/// </summary>
	void Versus (GameConstants.GameMode mode)
	{
		GameConstants.mode = mode;
		Run ("load versus");
	}

	string Text (string name) { return Get<UILabel> (name).text; }

	// The opponent's name, as the menu reads it: on the first child of the spawned fighter.
	static string Opponent ()
	{
		return Find ("Opponent").transform.GetChild (0).GetChild (0).GetChild (0).gameObject.name;
	}

	[Fact]
	public void QuickMatchSetsUpOpponentEightStepsDownWithWrapAndBuys ()
	{
		Versus (GameConstants.GameMode.QUICK_MATCH);
		Assert.Equal ("Marco Bull", Text ("Team2Name"));
		Assert.Equal ("Japan", Get<UISprite> ("Team2Flag").spriteName);
		Assert.Equal ("8", Text ("RankLabel"));
		Assert.Equal ("30", Text ("StaminaValue"));
		// The slider holds stamina as a fraction, so a stamina of 30 shows as 0.3.
		Assert.Equal (0.3f, Get<UISlider> ("StaminaSlider").value);
		Assert.Equal ("Player", Text ("Team1Name"));
		Assert.Equal ("USA", Get<UISprite> ("Team1Flag").spriteName);
		Assert.Equal ("Marco Bull", GameConstants.EnemyName);
		Assert.False (Find ("SettingButton").activeSelf);
		Assert.Contains (Engine.Objects, go => go.name.StartsWith ("HitEffect"));

		Run ("call SelectEnemyPlayerScript.buttonDownClicked");
		// A single child after a change means the previous fighter is replaced, not stacked, so
		// Opponent reads the new one.
		Assert.Equal (1, Find ("Opponent").transform.childCount);
		Assert.Equal ("Iron Mike", Opponent ());
		Assert.Equal ("90", Text ("DefenseValue"));
		Assert.Equal ("5000", Text ("PriceLabel"));
		Assert.True (Find ("BuyButton").activeSelf);

		// 6000 coins less the 5000 price leaves 1000, both in the store and on the Coins label,
		// and the bought opponent hides the buy button.
		Run ("call GameConstants.updateCoins 6000", "call SelectEnemyPlayerScript.buyButtonClicked");
		Assert.Equal (1000, GameConstants.getCoins ());
		Assert.Equal ("1000", Text ("Coins"));
		Assert.True (GameConstants.isItemUnlocked ("Opponent_1"));
		Assert.False (Find ("BuyButton").activeSelf);
	}

	[Fact]
	public void UpWrapsAndTheBuyButtonShowsOnlyForALockedOpponentBelowEight ()
	{
		Versus (GameConstants.GameMode.QUICK_MATCH);
		// With Opponent_6 unlocked, the second press up lands on an opponent whose buy button
		// stays hidden.
		GameConstants.unlockItem ("Opponent_6");
		Run ("call SelectEnemyPlayerScript.buttonUpClicked");
		Assert.Equal ("Kid Lightning", Opponent ());
		Assert.Equal ("1000", Text ("PriceLabel"));
		Assert.True (Find ("BuyButton").activeSelf);

		Run ("call SelectEnemyPlayerScript.buttonUpClicked");
		Assert.False (Find ("BuyButton").activeSelf);

		// Eight presses up in all bring back the starting opponent, so the list wraps. Marco Bull,
		// at rank eight, has no buy button.
		for (int i = 0; i < 6; i++) Run ("call SelectEnemyPlayerScript.buttonUpClicked");
		Assert.Equal ("Marco Bull", Opponent ());
		Assert.False (Find ("BuyButton").activeSelf);
	}

	[Fact]
	public void ShortOfCoinsTheDialogsVideoEarnsTheShortfall ()
	{
		Run ("load boot", "wait 1.2");
		Versus (GameConstants.GameMode.QUICK_MATCH);
		// Kid Lightning costs 1000, so with 300 coins the buy fails, takes no coins and records
		// the 700 shortfall.
		Run ("call SelectEnemyPlayerScript.buttonUpClicked", "call GameConstants.updateCoins 300", "call SelectEnemyPlayerScript.buyButtonClicked");
		Assert.Equal (700, GameConstants.neededCoins);
		Assert.Equal (300, GameConstants.getCoins ());
		Assert.Equal ("InSufficient Coins", Text ("Description"));

		// Confirming the dialog and closing the video with true adds the shortfall: 300 plus 700
		// makes exactly the 1000 price, and the dialog is gone.
		Run ("call InsufficientAmountDialogListener.confirmButtonClicked", "call HZIncentivizedAd.ViewerClose true");
		Assert.Null (Find ("InsufficientAmoutDialog"));
		Assert.Equal (1000, GameConstants.getCoins ());

		Run ("call SelectEnemyPlayerScript.buyButtonClicked");
		Assert.Equal (0, GameConstants.getCoins ());
		Assert.True (GameConstants.isItemUnlocked ("Opponent_7"));
	}

	[Fact]
	public void MapMatchTakesTheLevelsOpponentNameFlagAndStats ()
	{
		GameConstants.MapLevelNo = 20;
		Versus (GameConstants.GameMode.MAP_MATCH);
		// The fighter model and the displayed name differ here: level 20 shows the Sugar Ray
		// fighter under the name Diego Fury.
		Assert.Equal ("Sugar Ray", Opponent ());
		Assert.Equal ("Diego Fury", Text ("Team2Name"));
		Assert.Equal ("Level", Text ("RankText"));
		Assert.Equal ("20", Text ("RankLabel"));
		Assert.Equal ("Brazil", Get<UISprite> ("Team2Flag").spriteName);
		Assert.Equal (new[] { "70", "66", "68", "64" },
			new[] { Text ("DefenseValue"), Text ("StaminaValue"), Text ("PowerValue"), Text ("QuicknessValue") });
		Assert.False (Find ("ChangeButtons").activeSelf);

		// Reloading at level 16 shows another fighter, so the opponent follows the level on each
		// load.
		GameConstants.MapLevelNo = 16;
		Run ("load versus");
		Assert.Equal ("Nico Blaze", Opponent ());
	}

	[Fact]
	public void MonsterMapMatchHidesRankAndFlagAndDrivesTheMonster ()
	{
		GameConstants.MapLevelNo = 3;
		Versus (GameConstants.GameMode.MONSTER_MAP_MATCH);
		Assert.Equal ("Monster 3", Text ("Team2Name"));
		Assert.False (Find ("RankLabel").activeSelf);
		Assert.False (Find ("Team2Flag").activeSelf);
		Assert.False (Get<Animator> ("ParentBoxer").enabled);
		// The monster is animated through its hips bone, while the boxer parent's animator is off.
		Assert.Equal ("MonsterController", Get<Animator> ("mixamorig:Hips").runtimeAnimatorController.name);
		Assert.Equal ("27.5", Text ("DefenseValue"));
	}

	[Theory]
	[InlineData (GameConstants.GameMode.SUDDEN_DEATH)]
	[InlineData (GameConstants.GameMode.WORLDCUP)]
	public void TournamentModesFaceTeamTwo (GameConstants.GameMode mode)
	{
		// Team index 4 gives the same fighter as map level 20, but under the UK flag.
		ControllerScript.team2 = 4;
		Versus (mode);
		Assert.Equal ("Sugar Ray", Opponent ());
		Assert.Equal ("UK", Get<UISprite> ("Team2Flag").spriteName);
		Assert.False (Find ("ChangeButtons").activeSelf);
	}

	[Fact]
	public void StartMatchRunsThePlayingAdsOnlyWithTheUIObject ()
	{
		Versus (GameConstants.GameMode.QUICK_MATCH);
		Run ("call SelectEnemyPlayerScript.buttonUpClicked", "call SelectEnemyPlayerScript.startMatchButtonClicked");
		// One press up from the start leaves team2 at 7. Without the boot scene, nothing prints
		// the ad state.
		Assert.Equal (7, ControllerScript.team2);
		Assert.Equal (2, Application.loadedLevel);
		Assert.Null (Find ("VersusMenu"));
		Assert.DoesNotContain ("current state is", Output);

		// After booting and moving the last ad time back, starting prints the playing state. With
		// no press, team2 stays at 8, matching the rank shown, and scene 2 still loads.
		Run ("load boot", "wait 1.2", "set AdConstants.timeWhenLastAdShowed -100", "load versus", "call SelectEnemyPlayerScript.startMatchButtonClicked");
		Assert.Contains ("current state is. OnPlaying", Output);
		Assert.Equal (8, ControllerScript.team2);
		Assert.Equal (2, Application.loadedLevel);
	}

	[Theory]
	[InlineData (GameConstants.GameMode.QUICK_MATCH, "MainMenu", 1)]
	[InlineData (GameConstants.GameMode.MAP_MATCH, null, 5)]
	[InlineData (GameConstants.GameMode.MONSTER_MAP_MATCH, null, 5)]
	[InlineData (GameConstants.GameMode.SUDDEN_DEATH, "SuddenDeathTournament", 1)]
	[InlineData (GameConstants.GameMode.WORLDCUP, "wcGroupStage", 1)]
	public void BackOpensTheModesPreviousMenu (GameConstants.GameMode mode, string menu, int level)
	{
		// Team and level are set for the modes that read them. Map modes go back to scene 5 and no
		// menu is checked; the others go to scene 1 with the named menu. In every mode the setting
		// button, hidden on entry, shows again.
		ControllerScript.team2 = 2;
		GameConstants.MapLevelNo = 2;
		Versus (mode);
		Run ("call SelectEnemyPlayerScript.backButtonClicked");
		if (menu != null) Assert.NotNull (Find (menu));
		Assert.Equal (level, Application.loadedLevel);
		Assert.Null (Find ("VersusMenu"));
		Assert.True (Find ("SettingButton").activeSelf);
	}
}
