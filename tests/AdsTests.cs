/*
 * Drives the ad flow through command strings passed to Run, then checks AdConstants fields, the
 * text gathered in Output and labels found in the scene. Boot loads the boot scene and sets the
 * last-ad time far back so the delay does not block ads. State sets AdConstants.currentState and
 * calls AdManager.ChangeState, so each state test needs Boot to run first. PlanServer serves the
 * plan on a free loopback port, and some of its paths delay, fail, empty or garble the reply, to
 * test the fallback to the bundled plan. Several assertions compare message positions or counts in
 * Output, so they depend on the order in which those messages are written.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class AdsTests : HostTest
{
	void Boot ()
	{
		// With the last ad at -100 and a plan delay of 10, the delay ended long before Time.time
		// reaches 1.2.
		Run ("load boot", "wait 1.2", "set AdConstants.timeWhenLastAdShowed -100");
	}

	void State (string state)
	{
		Run ("set AdConstants.currentState " + state, "call AdManager.ChangeState");
	}

	[Fact]
	public void BundledPlanFillsAdConstantsAndLoadsTheNextLevel ()
	{
		Run ("load boot", "wait 0.3");

		Assert.Equal (10, AdConstants.timeToDelayAds);
		Assert.Equal ("https://example.com/developer", AdConstants.developerAccountLink);
		Assert.Equal ("ca-app-pub-0000000000000000/0000000000", AdConstants.admobCrossPrmoAdUnitId);
		Assert.Equal ("3", AdConstants.fOnBecomeActiveInterstitalVideo);
		Assert.Equal ("", AdConstants.fOnGameoverBanner);
		Assert.Equal ("3", AdConstants.fOnPlayingInterstitalVideo);
		GameObject ui = GameObject.FindGameObjectWithTag ("UI");
		Assert.NotNull (ui.GetComponent<AdController> ());
		Assert.NotNull (ui.GetComponent<AdManager> ());
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void PassesCallTheAdsInPlanOrder ()
	{
		Boot ();
		State ("OnPlaying");

		// Output is read once so all three positions come from the same text. IndexOf gives -1 for
		// a missing message, which fails the first check. The chained comparisons require banner,
		// then cross promotion, then interstitial.
		string output = Output;
		int banner = output.IndexOf ("Heyzap banner shown at the top");
		int crossPromotion = output.IndexOf ("Opened URL https://example.com/developer");
		int interstitial = output.IndexOf ("Heyzap interstitial shown");
		Assert.True (banner >= 0 && banner < crossPromotion && crossPromotion < interstitial, output);
	}

	[Fact]
	public void CompleteRewardedVideoAddsTheNeededCoinsAndTheHeaderShowsThem ()
	{
		Boot ();
		Run ("load versus", "call GameConstants.updateCoins 300", "set GameConstants.neededCoins 700",
			"call AdController.ShowRewardedVideo", "call HZIncentivizedAd.ViewerClose true");

		// 300 held plus 700 needed gives the 1000 expected after a completed video, which is
		// ViewerClose with true.
		Assert.Equal (1000, GameConstants.getCoins ());
		Assert.Equal ("1000", Get<UILabel> ("Coins").text);
	}

	class PlanServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener ();
		public readonly string url;

		public PlanServer ()
		{
			// Port 0 lets the OS pick a free port. The probe is started only to read that number,
			// then stopped so HttpListener can bind it.
			TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop ();
			listener.Prefixes.Add (url);
			listener.Start ();
			// A background thread does not keep the test process alive while it is blocked in
			// GetContext.
			new Thread (Serve) { IsBackground = true }.Start ();
		}

		void Serve ()
		{
			// The bundled plan's 10 becomes 25, so a result of 25 means the downloaded plan was
			// used and 10 means the bundled fallback.
			string plan = File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "AdPlan.xml")).Replace ("<string>10</string>", "<string>25</string>");
			while (listener.IsListening) {
				HttpListenerContext context;
				// If GetContext throws HttpListenerException, as it can once Dispose closes the
				// listener, the serving thread returns.
				try { context = listener.GetContext (); } catch (HttpListenerException) { return; }
				string path = context.Request.Url.AbsolutePath;
				// 2.5 s is longer than the 1 the test writes to timeToWieghtForLoading, and the
				// test expects 10 for this path, so a reply this late is not used.
				if (path == "/slow") Thread.Sleep (2500);
				if (path == "/missing") context.Response.StatusCode = 404;
				// /empty and /missing send no body, and /broken sends text that is not XML. Any
				// other path sends the plan.
				byte[] body = Encoding.UTF8.GetBytes (path == "/empty" || path == "/missing" ? "" : path == "/broken" ? "Service unavailable" : plan);
				context.Response.OutputStream.Write (body, 0, body.Length);
				context.Response.Close ();
			}
		}

		public void Dispose () { listener.Close (); }
	}

	[Theory]
	[InlineData ("plan", 25)]
	[InlineData ("missing", 10)]
	[InlineData ("empty", 10)]
	[InlineData ("slow", 10)]
	[InlineData ("broken", 10)]
	public void DownloadedPlanOrTheBundledOneOnceWhenItFailsIsSlowEmptyOrNotXml (string path, int timeToDelayAds)
	{
		using (PlanServer server = new PlanServer ()) {
			// Zeroed first, so the 25 or 10 checked below must come from a plan loaded during this
			// run.
			AdConstants.timeToDelayAds = 0;
			Run ("load boot " + server.url + path, "set AdloadPlistData.timeToWieghtForLoading 1", "wait 3.5");

			Assert.Equal (timeToDelayAds, AdConstants.timeToDelayAds);
			// A count of exactly one shows that a late or failed download does not load the level
			// or start Heyzap a second time.
			Assert.Equal (1, Count ("Loaded level 1"));
			Assert.Equal (1, Count ("Heyzap started"));
		}
	}

	[Fact]
	public void DelayAndRemovedAdsHoldBackEveryStateButMoreGames ()
	{
		Boot ();
		// With the last ad at the current time, the delay blocks OnPlaying and the manager logs
		// that it skipped the ad.
		AdConstants.timeWhenLastAdShowed = Time.time;
		State ("OnPlaying");
		Assert.Contains ("did not show the ad.OnPlaying", Output);
		Assert.DoesNotContain ("Heyzap banner shown", Output);

		// Ads removed: no purchase exists here, so the test sets the flag a purchase would set.
		PlayerPrefs.SetInt ("adsRemoved", 1);
		// The delay is cleared again, so only adsRemoved can hold back the banner.
		AdConstants.timeWhenLastAdShowed = -100;
		State ("OnPlaying");
		Assert.DoesNotContain ("Heyzap banner shown", Output);

		// The delay is active again, yet OnMoreGames still opens the menu.
		AdConstants.timeWhenLastAdShowed = Time.time;
		State ("OnMoreGames");
		Assert.NotNull (Find ("MoreGamesMenu"));
	}

	[Fact]
	public void ShownInterstitialEndsTheLaterPassesAndMainMenuBannerZeroHides ()
	{
		Boot ();
		State ("OnGameOver");
		Assert.Contains ("Heyzap interstitial shown", Output);
		// No URL opens after the interstitial, so a shown interstitial ends the rest of the pass.
		Assert.DoesNotContain ("Opened URL", Output);

		AdConstants.timeWhenLastAdShowed = -100;
		State ("OnMainMenu");
		Assert.Contains ("Heyzap banner hidden", Output);
	}

	[Fact]
	public void PreferenceItemsPickTheCrossPromotionAndMoreGamesAction ()
	{
		Boot ();
		string[] shown = { "Opened URL https://example.com/developer", "Opened URL https://example.com/promoted-game",
			"MoreGamesMenu", "Heyzap interstitial shown", "AdMob interstitial shown" };
		// Items 1 to 5 each match the entry of shown at index item - 1. Item 6 matches none, so it
		// must show nothing.
		for (int item = 1; item <= 6; item++) {
			foreach (string method in new[] { "ShowCrossPromotionAd", "ShowMoreGames" }) {
				AdConstants.crossPromotionPreferenceItem = AdConstants.moreGamesPreferenceItem = item;
				AdConstants.timeWhenLastAdShowed = -100;
				// The length is taken before the call, so only output from this round is checked.
				int before = Output.Length;
				Run ("call AdController." + method, "show");
				string output = Output.Substring (before);
				for (int i = 0; i < shown.Length; i++)
					Assert.True (output.Contains (shown [i]) == (i == item - 1), method + " " + item + ": " + output);
				// Every item, including item 6 that shows nothing, sets the last-ad time to now.
				Assert.Equal (Time.time, AdConstants.timeWhenLastAdShowed);
				// Unity's Destroy takes effect at the end of the frame, so the frame is ended here
				// to keep this menu out of the next round's Find.
				if (Find ("MoreGamesMenu") != null) UnityEngine.Object.Destroy (Find ("MoreGamesMenu"));
				Engine.EndFrame ();
			}
		}
	}

	[Fact]
	public void BannerShowsAndHidesAndClosedInterstitialRestartsTheDelay ()
	{
		Boot ();
		Run ("call AdController.ShowBannerAd", "call AdController.HideBannerAd", "call AdController.ShowInterstitalVideoAd");
		Assert.Contains ("Heyzap banner shown at the top", Output);
		Assert.Contains ("Heyzap banner hidden", Output);
		// Still -100, because showing the interstitial does not restart the delay. Closing it,
		// below, does.
		Assert.Equal (-100, AdConstants.timeWhenLastAdShowed);

		Run ("wait 0.1", "call HZInterstitialAd.ViewerClose");
		Assert.Equal (Time.time, AdConstants.timeWhenLastAdShowed);
	}

	[Fact]
	public void EmptyAdmobUnitIdRetriesThreeTimesAtMost ()
	{
		// The empty unit id makes loads fail. Over the whole run the test expects four failed
		// loads and a single shown interstitial.
		Run ("load boot", "wait 4", "set AdConstants.admobCrossPrmoAdUnitId \"\"", "call AdController.RequestAdmobCrossPromo", "wait 10.5");

		Assert.Equal (1, Count ("AdMob interstitial shown"));
		Assert.Equal (4, Count ("AdMob interstitial failed to load"));
	}

	[Fact]
	public void RewardedVideoMissingOrUnfinishedOpensItsDialog ()
	{
		Run ("load boot", "wait 0.3", "call AdController.ShowRewardedVideo");
		Assert.Equal ("No video available right now", Get<UILabel> ("Description").text);
		Assert.DoesNotContain ("Heyzap rewarded video shown", Output);

		// After the dialog closes, ViewerClose with false reports a video that was not finished.
		Run ("call AlertDialogManager.closeButtonClicked", "wait 1", "call AdController.ShowRewardedVideo", "call HZIncentivizedAd.ViewerClose false");
		Assert.Equal ("video not watched completely", Get<UILabel> ("Description").text);
	}
}
