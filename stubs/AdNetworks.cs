// Plain stand-ins for the three ad networks' SDKs (Unity Ads, AdColony, Chartboost): nothing is
// fetched or shown; each ad "shown" is printed with its network and zone, and reports back as a
// viewer who watched to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static string game;

		internal static void Reset() { game = null; }

		/// <summary>Ready for a non-empty game id.</summary>
		public static void Initialize(string gameId) { game = gameId; }
		public static bool IsReady(string placementId) { return !string.IsNullOrEmpty(game); }
		public static void Show(string placementId) { Show(placementId, null); }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("[ad] Unity Ads " + placementId);
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

namespace AdColony
{
	public class AppOptions { }

	public class InterstitialAd
	{
		public string ZoneId;
	}

	public static class Ads
	{
		static readonly List<string> zones = new List<string>();

		public static event Action<InterstitialAd> OnRequestInterstitial;
		public static event Action<string, bool, string, int> OnRewardGranted;
		public static event Action<InterstitialAd> OnExpiring;

		internal static void Reset()
		{
			zones.Clear();
			OnRequestInterstitial = null;
			OnRewardGranted = null;
			OnExpiring = null;
		}

		public static void Configure(string appId, AppOptions appOptions, string[] zoneIds) { zones.AddRange(zoneIds); }

		/// <summary>A configured zone fills at once.</summary>
		public static void RequestInterstitialAd(string zoneId)
		{
			if (zones.Contains(zoneId)) OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
		}

		/// <summary>Grants, then expires the ad, so each ad is shown once.</summary>
		public static void ShowAd(InterstitialAd ad)
		{
			Console.WriteLine("[ad] AdColony " + ad.ZoneId);
			OnRewardGranted?.Invoke(ad.ZoneId, true, "", 0);
			OnExpiring?.Invoke(ad);
		}
	}
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public static readonly CBLocation Default = new CBLocation("Default");
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		static readonly HashSet<CBLocation> videos = new HashSet<CBLocation>();

		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		internal static void Reset()
		{
			videos.Clear();
			didCompleteRewardedVideo = null;
		}

		public static void showInterstitial(CBLocation location) { Console.WriteLine("[ad] Chartboost interstitial " + location); }
		public static void cacheRewardedVideo(CBLocation location) { videos.Add(location); }
		public static bool hasRewardedVideo(CBLocation location) { return videos.Contains(location); }

		/// <summary>Uses up the cached video.</summary>
		public static void showRewardedVideo(CBLocation location)
		{
			if (!videos.Remove(location)) return;
			Console.WriteLine("[ad] Chartboost rewarded video " + location);
			didCompleteRewardedVideo?.Invoke(location, 0);
		}
	}
}
