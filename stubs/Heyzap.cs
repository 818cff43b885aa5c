// Stand-in for the Heyzap ads SDK: no ad network is reached; each ad logs what it shows. A video
// becomes available a second after it is fetched, and ViewerClose plays the viewer closing an ad,
// reporting to the listener as the SDK would.
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		internal static bool started;

		public static void Start (string publisherId, int options)
		{
			started = true;
			Debug.Log ("Heyzap started for " + publisherId);
		}

		internal static void Reset ()
		{
			started = false;
			HZIncentivizedAd.Reset ();
			HZInterstitialAd.Reset ();
		}
	}

	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener (string adState, string adTag);
		static AdDisplayListener listener;
		static bool fetched, showing;
		static float fetchedAt;

		internal static void Reset () { listener = null; fetched = showing = false; }

		public static void Fetch ()
		{
			if (fetched) return;
			fetched = true;
			fetchedAt = Time.time;
		}

		public static bool IsAvailable () { return HeyzapAds.started && fetched && Time.time >= fetchedAt + 1f; }

		public static void Show ()
		{
			fetched = false;
			showing = true;
			Debug.Log ("Heyzap rewarded video shown");
		}

		public static void SetDisplayListener (AdDisplayListener displayListener) { listener = displayListener; }

		/// <summary>The viewer closes the video, having watched it all or not.</summary>
		public static void ViewerClose (bool complete)
		{
			if (!showing) { Debug.Log ("No rewarded video is showing"); return; }
			showing = false;
			Debug.Log ("Heyzap rewarded video closed");
			if (listener != null) listener (complete ? "incentivized_result_complete" : "incentivized_result_incomplete", "");
		}
	}

	public class HZInterstitialAd
	{
		public delegate void AdDisplayListener (string adState, string adTag);
		static AdDisplayListener listener;
		static bool showing;

		internal static void Reset () { listener = null; showing = false; }

		public static bool IsAvailable () { return HeyzapAds.started; }

		public static void Show ()
		{
			showing = true;
			Debug.Log ("Heyzap interstitial shown");
		}

		public static void SetDisplayListener (AdDisplayListener displayListener) { listener = displayListener; }

		/// <summary>The viewer closes the interstitial.</summary>
		public static void ViewerClose ()
		{
			if (!showing) { Debug.Log ("No interstitial is showing"); return; }
			showing = false;
			Debug.Log ("Heyzap interstitial closed");
			if (listener != null) listener ("hide", "");
		}
	}

	public class HZBannerShowOptions
	{
		public const string POSITION_TOP = "top";
		public string Position;
	}

	public class HZBannerAd
	{
		public static void ShowWithOptions (HZBannerShowOptions options) { Debug.Log ("Heyzap banner shown at the " + options.Position); }
		public static void Hide () { Debug.Log ("Heyzap banner hidden"); }
	}
}
