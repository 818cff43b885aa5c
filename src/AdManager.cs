/*
 * Decides which ads to show when the game changes state, using per-state priority strings that the
 * config loader stores in AdConstants. ChangeState reads AdConstants.currentState, applies the
 * shoudDisplayAds check and a minimum gap since the last ad, then runs the matching per-state
 * method once for each priority number. Each per-state method compares every configured slot with
 * the current priority and calls the AdController on the GameObject tagged UI.
 * AdConstants.shouldAdDisplay is shared with AdController, whose interstitial show clears it, so
 * later passes stop once an ad is up.
 */
using UnityEngine;
using System.Collections;

public class AdManager : MonoBehaviour {

	// Use this for initialization

	void Awake () {
		DontDestroyOnLoad (this);
	}	

	void Start () {
		StartCoroutine ("Hold");
	}

	IEnumerator Hold() {
		yield return new WaitForSeconds (2f);
	}

	/// <summary>
	/// More-games requests bypass shoudDisplayAds, and both OnMoreGames and OnBecomeActive act
	/// before the delay check, so the gap between ads only limits the later states.
	/// </summary>
	public void ChangeState()
	{
		if (AdConstants.currentState != AdConstants.States.OnMoreGames)
		{
			if (!AdConstants.shoudDisplayAds ())
				return;
		}

		if (AdConstants.currentState == AdConstants.States.OnMoreGames) {
			AdConstants.shouldAdDisplay = true;
			MoreGames ();
		} else if (AdConstants.currentState == AdConstants.States.OnBecomeActive)
		{
			AdConstants.shouldAdDisplay = true;

			// Priority passes run 1, 2 and 3, so a slot set to "2" acts on the second pass and a
			// slot set to "0" never matches here.
			for (int i=1; i<4; i++)
			{
				AdConstants.adPriorityNumber = i;
				OnBecomeActiveAd ();
			}
		}

		// Worked example: with timeToDelayAds 30 and the last ad at 100 s, a call at 120 s sees 30
		// > 20 and returns, while one at 131 s sees 30 > 31 fail and goes on. OnMoreGames and
		// OnBecomeActive also reach this check, but for them it only changes which log line is
		// written.
		if (AdConstants.timeToDelayAds > Time.time - AdConstants.timeWhenLastAdShowed)
		{
			print ("did not show the ad."  + AdConstants.currentState);
			return;
		}

		Debug.Log ("current state is. " + AdConstants.currentState);

				if (AdConstants.currentState == AdConstants.States.OnGameOver) {
					AdConstants.shouldAdDisplay = true;
					// Example: interstitial slot "1" and cross-promotion slot "2". Pass 1 shows
					// the interstitial if Heyzap has one and clears shouldAdDisplay, so pass 2
					// skips the cross promotion; with no interstitial ready the flag stays true
					// and pass 2 falls back to the cross promotion.
					for (int i=1; i<4; i++) {
						AdConstants.adPriorityNumber = i;
						OnGameoverAd ();
					}
				} else if (AdConstants.currentState == AdConstants.States.OnHalfSummaryMenu) {
					AdConstants.shouldAdDisplay = true;
					for (int i=1; i<4; i++) {
						AdConstants.adPriorityNumber = i;
						OnHalfSummaryMenuAd ();
					}
				} else if (AdConstants.currentState == AdConstants.States.OnPause) {
					AdConstants.shouldAdDisplay = true;
					for (int i=1; i<4; i++) {
						AdConstants.adPriorityNumber = i;
						OnPauseAd ();
					}
				} else if (AdConstants.currentState == AdConstants.States.OnPlaying) {
					AdConstants.shouldAdDisplay = true;
					for (int i=1; i<4; i++) {
						AdConstants.adPriorityNumber = i;
						OnPlayingAd ();
					}
				} else if (AdConstants.currentState == AdConstants.States.OnMainMenu) {
					AdConstants.shouldAdDisplay = true;
					// Only this loop starts at 0, so only the main-menu banner slot can be "0" and
					// reach HideBannerAd.
					for (int i=0; i<4; i++) {
						AdConstants.adPriorityNumber = i;
						OnMainMenuAd ();
					}
		}
	}

	// functions for SDK integration
	#region SDK integration
	public void OnGameoverAd()
	{
		// An empty slot string disables that ad type; a non-empty one goes through int.Parse,
		// which throws FormatException on non-numeric text. Slots are checked as banner, cross
		// promotion, then interstitial, so one pass can fire a banner and a cross promotion before
		// anything clears shouldAdDisplay.
		if (AdConstants.fOnGameoverBanner != string.Empty)
		{
			if (int.Parse (AdConstants.fOnGameoverBanner) 
				== AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				// A banner slot equal to the pass number hides the banner when that number is 0
				// and shows it at the top otherwise.
				if (int.Parse (AdConstants.fOnGameoverBanner) == 0)
				{
					// FindGameObjectWithTag returns null when no active object carries the UI tag,
					// so every branch here needs that object, with an AdController on it, in the
					// scene.
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().HideBannerAd();
				}
				else
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowBannerAd();
				}
			}
		}

		if (AdConstants.fOnGameoverCrossPromotion != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnGameoverCrossPromotion) == AdConstants.adPriorityNumber  
				&& AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowCrossPromotionAd();
			}
		}

		if (AdConstants.fOnGameoverInterstitalVideo != string.Empty)
		{
			if(int.Parse(AdConstants.fOnGameoverInterstitalVideo)  == AdConstants.adPriorityNumber  && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowInterstitalVideoAd();
			}
		}
	}

	/// <summary>
	/// Same slot checks as OnGameoverAd, reading the OnPlaying values.
	/// </summary>
	public void OnPlayingAd()
	{
		if (AdConstants.fOnPlayingBanner != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnPlayingBanner ) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				if (int.Parse (AdConstants.fOnPlayingBanner) == 0)
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().HideBannerAd();
				}
				else
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowBannerAd();
				}
			}
		}

		if (AdConstants.fOnPlayingCrossPromotion != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnPlayingCrossPromotion) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowCrossPromotionAd();
			}
		}

		if (AdConstants.fOnPlayingInterstitalVideo != string.Empty)
		{
			if(int.Parse(AdConstants.fOnPlayingInterstitalVideo) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowInterstitalVideoAd();
			}
		}
	}

	/// <summary>
	/// Same checks for the main menu; ChangeState calls this with pass 0 as well as 1 to 3.
	/// </summary>
	public void OnMainMenuAd()
	{
		if (AdConstants.fOnMainMenuBanner != string.Empty)
		{
			if(int.Parse(AdConstants.fOnMainMenuBanner)  == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay )
			{
				if (int.Parse (AdConstants.fOnMainMenuBanner) == 0)
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().HideBannerAd();
				}
				else
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowBannerAd();
				}
			}
		}

		if (AdConstants.fOnMainMenuCrossPromotion != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnMainMenuCrossPromotion) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowCrossPromotionAd();
			}
		}

		if (AdConstants.fOnMainMenuInterstitalVideo != string.Empty)
		{
			if(int.Parse(AdConstants.fOnMainMenuInterstitalVideo) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowInterstitalVideoAd();
			}
		}
	}

	/// <summary>
	/// Adds a fourth slot, the AdMob interstitial, checked after cross promotion and before the
	/// Heyzap interstitial.
	/// </summary>
	public void OnBecomeActiveAd()
	{
		if (AdConstants.fOnBecomeActiveBanner != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnBecomeActiveBanner) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				if (int.Parse (AdConstants.fOnBecomeActiveBanner) == 0)
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().HideBannerAd();
				}
				else
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowBannerAd();
				}
			}
		}

		if (AdConstants.fOnBecomeActiveCrossPromotion != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnBecomeActiveCrossPromotion) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowCrossPromotionAd();
			}
		}
		if (AdConstants.fOnBecomeActiveAdmobCrossPromotion != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnBecomeActiveAdmobCrossPromotion) == AdConstants.adPriorityNumber 
				&& AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAdmobCrossPromo ();
			}
		}

		if (AdConstants.fOnBecomeActiveInterstitalVideo != string.Empty)
		{
			if(int.Parse(AdConstants.fOnBecomeActiveInterstitalVideo) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowInterstitalVideoAd();
			}
		}
	}

	/// <summary>
	/// Same checks with the pause values, which the loader reads from the OnPauseMenu key.
	/// </summary>
	public void OnPauseAd()
	{
		if (AdConstants.fOnPauseBanner != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnPauseBanner)  == AdConstants.adPriorityNumber  && AdConstants.shouldAdDisplay)
			{
				if (int.Parse (AdConstants.fOnPauseBanner) == 0)
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().HideBannerAd();
				}
				else
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowBannerAd();
				}
			}
		}

		if (AdConstants.fOnPauseCrossPromotion != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnPauseCrossPromotion) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowCrossPromotionAd();
			}
		}

		if (AdConstants.fOnPauseInterstitalVideo != string.Empty)
		{
			if(int.Parse(AdConstants.fOnPauseInterstitalVideo) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowInterstitalVideoAd();
			}
		}
	}

	
	/// <summary>
	/// Same checks with the half-summary menu values.
	/// </summary>
	public void OnHalfSummaryMenuAd()
	{
		if (AdConstants.fOnHalfSummaryMenuBanner != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnHalfSummaryMenuBanner)  == AdConstants.adPriorityNumber  && AdConstants.shouldAdDisplay)
			{
				if (int.Parse (AdConstants.fOnHalfSummaryMenuBanner) == 0)
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().HideBannerAd();
				}
				else
				{
					GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowBannerAd();
				}
			}
		}

		if (AdConstants.fOnHalfSummaryMenuCrossPromotion != string.Empty) 
		{
			if(int.Parse(AdConstants.fOnHalfSummaryMenuCrossPromotion) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowCrossPromotionAd();
			}
		}

		if (AdConstants.fOnHalfSummaryMenuInterstitalVideo != string.Empty)
		{
			if(int.Parse(AdConstants.fOnHalfSummaryMenuInterstitalVideo) == AdConstants.adPriorityNumber && AdConstants.shouldAdDisplay)
			{
				GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowInterstitalVideoAd();
			}
		}
	}

	/// <summary>
	/// Ignores priority and timing; the preference number in AdConstants alone picks what opens.
	/// </summary>
	public void MoreGames()
	{
		GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowMoreGames();
	}
	#endregion
}
