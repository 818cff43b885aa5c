/*
 * Plays ads through the Heyzap SDK and Google Mobile Ads interstitials, and routes cross-promotion
 * and more-games requests by preference numbers held in AdConstants. Awake starts the first AdMob
 * interstitial load, and Start keeps the object across scenes, starts Heyzap, prefetches a
 * rewarded video and schedules one AdMob show 3.5 seconds later. Several paths write Time.time
 * into AdConstants.timeWhenLastAdShowed, the stamp AdManager uses to space ads apart.
 * Rewarded-video results reach SawCompleteVideo or DidntSawCompleteVideo through a Heyzap
 * listener.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class AdController : MonoBehaviour {

	bool rewardVideo = false;
	InterstitialAd interstitial;
	/// <summary>
	/// Counts AdMob load failures; it is only ever incremented, so at most three retries are
	/// scheduled over this component's lifetime.
	/// </summary>
	int try3Times = 0;
	// Use this for initialization

	void Awake()
	{
		// Loading in Awake gives the interstitial a head start before the delayed show that Start
		// schedules.
		RequestAdmobCrossPromo ();
	}
	void Start () 
	{
		DontDestroyOnLoad (this);
		Heyzap.HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		Heyzap.HZIncentivizedAd.Fetch ();

		// Invoke finds the method by its name string, so renaming ShowAdmobCrossPromo silently
		// breaks this call; if nothing has loaded by then no ad shows, but a new load still
		// starts.
		Invoke ("ShowAdmobCrossPromo", 3.5f);

	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Values 1 and 2 open the developer or promoted-game link, 3 creates the more-games menu, 4
	/// tries a Heyzap interstitial and 5 the AdMob one; any other value shows nothing, yet the
	/// last-shown time is still stamped.
	/// </summary>
	public void  ShowCrossPromotionAd()
	{
		if (AdConstants.crossPromotionPreferenceItem == 1)
		{
			Application.OpenURL(AdConstants.developerAccountLink);
		}
		else if(AdConstants.crossPromotionPreferenceItem == 2)
		{
			Application.OpenURL(AdConstants.promotedGameLink);
		}
		else if(AdConstants.crossPromotionPreferenceItem == 3)
		{
			Instantiate(Resources.Load("Menus/MoreGamesMenu"));
		}
		else if(AdConstants.crossPromotionPreferenceItem == 4)
		{
			ShowInterstitalVideoAd();
		}
		else if(AdConstants.crossPromotionPreferenceItem == 5)
		{
			ShowAdmobCrossPromo ();
		}
		AdConstants.timeWhenLastAdShowed = Time.time;
	}

	public void ShowMoreGames()
	{
		if (AdConstants.moreGamesPreferenceItem == 1)
		{
			Application.OpenURL(AdConstants.developerAccountLink);
		}
		else if(AdConstants.moreGamesPreferenceItem == 2)
		{
			Application.OpenURL(AdConstants.promotedGameLink);
		}
		else if(AdConstants.moreGamesPreferenceItem == 3)
		{
			Instantiate(Resources.Load("Menus/MoreGamesMenu"));
		}
		else if(AdConstants.moreGamesPreferenceItem == 4)
		{
			ShowInterstitalVideoAd();
		}
		else if(AdConstants.moreGamesPreferenceItem == 5)
		{
			ShowAdmobCrossPromo ();
		}
		AdConstants.timeWhenLastAdShowed = Time.time;
	}


	/// <summary>
	/// Clearing shouldAdDisplay after a successful show makes the remaining priority passes in
	/// AdManager skip their slots; with no interstitial ready the flag stays set and a later slot
	/// can still fire. The listener acts only on hide, restarting the delay timer from when the ad
	/// closed.
	/// </summary>
	public void ShowInterstitalVideoAd( )
	{
		if (Heyzap.HZInterstitialAd.IsAvailable())
		{
			Heyzap.HZInterstitialAd.Show ();
			AdConstants.shouldAdDisplay = false;
		}
		Heyzap.HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if( adState.Equals("show") ) {
				// This is the ideal place to pause your game.
			}
			if( adState.Equals("hide") ) {
				// Restart your game here.
				AdConstants.timeWhenLastAdShowed = Time.time;
			}
			if( adState.Equals("failed") ) {
				// Show failed, resume your game.
			}
			if( adState.Equals("available") ) {
			}
			if( adState.Equals("fetch_failed") ) {
				// Fetch failed.
			}
		};

		Heyzap.HZInterstitialAd.SetDisplayListener( listener );

	}


	public void ShowBannerAd( )
	{
		Heyzap.HZBannerAd.ShowWithOptions( new Heyzap.HZBannerShowOptions() {
			Position = Heyzap.HZBannerShowOptions.POSITION_TOP
		} );
	}

	public void HideBannerAd( )
	{
		Heyzap.HZBannerAd.Hide (  );
	}
		
	
	/// <summary>
	/// When no video is ready the player gets an alert instead; a fetch starts either way so a
	/// video can be ready next time.
	/// </summary>
	public void ShowRewardedVideo ()
	{
		if (Heyzap.HZIncentivizedAd.IsAvailable())
		{
			Heyzap.HZIncentivizedAd.Show ();
		}
		else
		{
			NoVideoAvailable();
		}
		Heyzap.HZIncentivizedAd.Fetch ();

		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if( adState.Equals("incentivized_result_complete")) {
				// Update the amount of money the player has.
				SawCompleteVideo();
			}
			if( adState.Equals("incentivized_result_incomplete")) {
				DidntSawCompleteVideo();
			}
		};

		Heyzap.HZIncentivizedAd.SetDisplayListener( listener );

	}


	public void RequestAdmobCrossPromo ()
	{
		interstitial = new InterstitialAd (AdConstants.admobCrossPrmoAdUnitId);
		interstitial.OnAdClosed += Interstitial_OnAdLoaded;
		interstitial.OnAdFailedToLoad += Interstitial_OnAdFailedToLoad;
		interstitial.OnAdLoaded += Interstitial_OnAdLoaded;
		AdRequest request =
		new AdRequest.Builder ().Build();
		interstitial.LoadAd(request);
	}

	public void ShowAdmobCrossPromo ()
	{
		// Shows only an ad that has finished loading, then always starts loading a new one for the
		// next call.
		if (interstitial.IsLoaded()) {
			interstitial.Show ();
		}
		RequestAdmobCrossPromo ();
	}

	void Interstitial_OnAdLoaded (object sender, System.EventArgs e)
	{
	}

	void Interstitial_OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
	{
		// Each failure schedules another show-and-reload three seconds later; after the third
		// failure try3Times is 3 and later failures are ignored.
		if (try3Times < 3)
		{
			try3Times ++;
			Invoke ("ShowAdmobCrossPromo", 3.0f);
		}

	}

	void Interstitial_OnAdClosed (object sender, System.EventArgs e)
	{
	}
	
	void OnGUIss()
	{

		if (GUI.Button (new Rect (0, 0, Screen.width, 70), "Reward video"))
		{
			ShowRewardedVideo ();
		}
		if (GUI.Button (new Rect (0, 80, Screen.width, 70), "interstiaal video"))
		{
			ShowInterstitalVideoAd ();
		}
		if (GUI.Button (new Rect (0, 160, Screen.width, 70), " Cross promostino" ))
		{
			ShowCrossPromotionAd ();
		}
		if (GUI.Button (new Rect (0, 250, Screen.width, 70), "Admob Cross prmoint"))
		{
			ShowAdmobCrossPromo ();
		}
		if (GUI.Button (new Rect (0, 350, Screen.width, 70), "Banner"))
		{
			ShowBannerAd ();
		}
	}

	void NoVideoAvailable()
	{
		AlertDialogManager.descriptionText = "No video available right now";
		AlertDialogManager.enableCloseButton = true;
		Instantiate(Resources.Load("SubMenus/AlertDialog"));
	}

	void SawCompleteVideo()
	{
		// Adds neededCoins to the stored balance. A GameObject tagged "Header" must exist to
		// refresh the display.
		GameConstants.updateCoins(GameConstants.getCoins()+GameConstants.neededCoins);
		GameObject.FindGameObjectWithTag("Header").GetComponent<HeaderMenuListener>().updateCoins();
		// Counts the reward as an ad, so AdManager's delay starts from here.
		AdConstants.timeWhenLastAdShowed = Time.time;
	}

	void DidntSawCompleteVideo()
	{
		AlertDialogManager.descriptionText = "video not watched completely";
		AlertDialogManager.enableCloseButton = true;
		Instantiate(Resources.Load("SubMenus/AlertDialog"));
	}
}
