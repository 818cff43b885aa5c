using UnityEngine;

/// <summary>
/// The ad plan that AdloadPlistData reads, and the state that AdManager turns into ads. Each ad
/// type's value for a state is a pass number as text; an empty one turns that ad off for it.
/// </summary>
public class AdConstants {

	public enum States { OnMainMenu, OnPlaying, OnPause, OnGameOver, OnHalfSummaryMenu, OnBecomeActive, OnMoreGames }
	public static States currentState;

	public static bool shouldAdDisplay;
	public static int adPriorityNumber;
	public static int timeToDelayAds;
	public static float timeWhenLastAdShowed;

	// Extras
	public static int adAfterPlay;
	public static int moreGamesPreferenceItem;
	public static int crossPromotionPreferenceItem;
	public static string developerAccountLink = string.Empty;
	public static string promotedGameLink = string.Empty;
	public static string configFileUrl = string.Empty;
	public static string admobCrossPrmoAdUnitId = string.Empty;

	// AdsPriority
	public static string fOnBecomeActiveBanner = string.Empty;
	public static string fOnBecomeActiveCrossPromotion = string.Empty;
	public static string fOnBecomeActiveAdmobCrossPromotion = string.Empty;
	public static string fOnBecomeActiveInterstitalVideo = string.Empty;
	public static float fOnBecomeActiveShowAfterCount;
	public static string fOnGameoverBanner = string.Empty;
	public static string fOnGameoverCrossPromotion = string.Empty;
	public static string fOnGameoverInterstitalVideo = string.Empty;
	public static float fOnGameoverShowAfterCount;
	public static string fOnHalfSummaryMenuBanner = string.Empty;
	public static string fOnHalfSummaryMenuCrossPromotion = string.Empty;
	public static string fOnHalfSummaryMenuInterstitalVideo = string.Empty;
	public static float fOnHalfSummaryMenuShowAfterCount;
	public static string fOnMainMenuBanner = string.Empty;
	public static string fOnMainMenuCrossPromotion = string.Empty;
	public static string fOnMainMenuInterstitalVideo = string.Empty;
	public static float fOnMainMenuShowAfterCount;
	public static string fOnPauseBanner = string.Empty;
	public static string fOnPauseCrossPromotion = string.Empty;
	public static string fOnPauseInterstitalVideo = string.Empty;
	public static float fOnPauseShowAfterCount;
	public static string fOnPlayingBanner = string.Empty;
	public static string fOnPlayingCrossPromotion = string.Empty;
	public static string fOnPlayingInterstitalVideo = string.Empty;
	public static float fOnPlayingShowAfterCount;

	/// <summary>
	/// False once the player has removed ads, a flag kept in PlayerPrefs that a purchase sets.
	/// </summary>
	public static bool shoudDisplayAds () {
		return PlayerPrefs.GetInt ("adsRemoved", 0) == 0;
	}
}
