// Stand-in for the Google Mobile Ads (AdMob) SDK: no ad network is reached. An interstitial loads
// at once when it has an ad unit id and fails to load when the id is empty; Show logs it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning disable 67 // No viewer closes an AdMob ad here, so OnAdClosed is never raised.
		public event EventHandler<EventArgs> OnAdClosed;
#pragma warning restore 67

		public InterstitialAd (string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd (AdRequest request)
		{
			if (string.IsNullOrEmpty (adUnitId)) {
				Debug.Log ("AdMob interstitial failed to load: no ad unit id");
				if (OnAdFailedToLoad != null) OnAdFailedToLoad (this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
				return;
			}
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded (this, EventArgs.Empty);
		}

		public bool IsLoaded () { return loaded; }

		public void Show ()
		{
			loaded = false;
			Debug.Log ("AdMob interstitial shown: " + adUnitId);
		}
	}
}
