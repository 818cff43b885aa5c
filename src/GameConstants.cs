using UnityEngine;

/// <summary>
/// The game's shared state: the mode being played, the fight's standing, the opponent's stats, and
/// the coins, unlocks, team and name kept in PlayerPrefs.
/// </summary>
public class GameConstants {

	public enum GameMode { QUICK_MATCH, TUTORIAL, MAP_MATCH, MONSTER_MAP_MATCH, SUDDEN_DEATH, LEAGUE, WORLDCUP }
	public static GameMode mode;
	public static bool QuickMatch_Tutorial;

	public enum WinStatus { NONE, WIN, LOSE }
	public static WinStatus winStatus;

	public static float enemyLife = 100;
	// More punches than this taken on the guard drop it.
	public static int totalPunchesDefendable = 5;
	// From 0 (empty) to 1 (full); the HUD's combo bar shows it.
	public static float playerComboStamina;

	// The shortfall of a failed purchase, earned by a rewarded video.
	public static int neededCoins;
	public static int mySelectedTeam;
	public static int MapLevelNo = 1;
	public static string EnemyName;

	public static float ENEMY_DEFENCE_VALUE;
	public static float ENEMY_STAMINA_VALUE;
	public static float ENEMY_STRENGTH_VALUE;
	public static float ENEMY_QUICKNESS_VALUE;

	public static int getCoins () {
		return PlayerPrefs.GetInt ("coins", 0);
	}

	public static void updateCoins (int coins) {
		PlayerPrefs.SetInt ("coins", coins);
	}

	public static bool isItemUnlocked (string item) {
		return PlayerPrefs.GetInt (item, 0) == 1;
	}

	public static void unlockItem (string item) {
		PlayerPrefs.SetInt (item, 1);
	}

	public static void loadMySelectedTeam () {
		mySelectedTeam = PlayerPrefs.GetInt ("mySelectedTeam", 1);
	}

	public static string getPlayerName () {
		return PlayerPrefs.GetString ("playerName", "Player");
	}
}
