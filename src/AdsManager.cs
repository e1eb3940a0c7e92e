/*
 * Runs a single persistent ad controller that shows interstitial and rewarded ads through
 * AdColony, Unity Ads and Chartboost. Start copies the ID set for the chosen market into working
 * fields, initializes the SDKs and starts a short countdown. ShowAds plays an interstitial only
 * when the countdown has reached zero and the flag for that location is on. Each show moves the
 * rotation to another network and restarts the countdown. ShowAdsReward records which reward to
 * grant, and every network's completion callback ends in RewardUser, which grants it once and then
 * clears it.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;
using ChartboostSDK;

public enum Market
{
	GooglePlay, Amazon, AppStore, Other
}
public enum Ads
{
	AdColony, UnityAds, Chartboost
}
public enum Location
{
	MainMenu, Garage, Loading, Pause, MissionEnd, InGame
}

public class AdsManager : MonoBehaviour {

	/// <summary>
	/// Selects which per-market ID set Start copies into the working fields, and which store link
	/// ShowMoreGames opens.
	/// </summary>
	public Market market;

	public string adcolonyAppId_GP;
	public string adcolonyZone_GP;
	public string adcolonyZoneV4VC_GP;
	
	public string adcolonyAppId_Amazon;
	public string adcolonyZone_Amazon;
	public string adcolonyZoneV4VC_Amazon;

	public string adcolonyAppId_AppStore;
	public string adcolonyZone_AppStore;
	public string adcolonyZoneV4VC_AppStore;

	[Space (5)]
	public string unityadsGameId_GP;
	public string unityadsGameId_AppStore;
	public string unityadsZoneV4VC;
	public string unityadsDefaultZone;

	[Space (5)]
	public bool adsInMainMenu;
	public bool adsInGarage;
	public bool adsInLoading;
	public bool adsAtPause;
	public bool adsAtMissionEnd;
	public bool  adsInGame;

	/// <summary>
	/// Seconds that ShowAds stays blocked after each shown interstitial; ResetAdsTimer copies it
	/// into timeToShowAdsDelay.
	/// </summary>
	public float delayBetweenAds;

	/// <summary>
	/// When set, Start loads levelName straight away, after the SDKs have been set up.
	/// </summary>
	public bool autoLoadNextScene;
	public string levelName;

	/// <summary>
	/// Network that ShowThreeAdsType tries first; ResetAdsTimer advances it after every
	/// interstitial.
	/// </summary>
	Ads curAdsId = Ads.AdColony;
	Ads curAdsV4VCId = Ads.AdColony;

	string adcolonyAppId = "";
	string adcolonyZone = "";
	string adcolonyZoneV4VC = "";
	/// <summary>
	/// Cached AdColony ads: the request callback fills them and the expiring callback clears them,
	/// so null means nothing is ready for that zone.
	/// </summary>
	AdColony.InterstitialAd _adRegular;
	AdColony.InterstitialAd _adReward;
	
	string unityadsGameId;
	string pubLinkGP = "https://play.google.com/store/apps/developer?id=Sample+Studio";
	string pubLinkAm = "https://www.amazon.com/Apps-Games-Sample/s?ie=UTF8&field-brandtextbin=Sample%20Studio&page=1&rh=n%3A2350149011";
	string pubLinkIOS = "https://itunes.apple.com/ru/developer/sample-studio/id0000000000";

	[HideInInspector]
	public bool adsEnabled = true;

	/// <summary>
	/// The singleton instance.
	/// </summary>
	public static AdsManager Instance { get; private set; }

	/// <summary>
	/// Keeps the first instance across scene loads and destroys any later copy at once, so Instance
	/// always points to the survivor.
	/// </summary>
	void Awake()
	{
		// check instance
		if (Instance)
		{
			DestroyImmediate (gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}

		// check disable ads
		string dA = PlayerPrefs.GetString ("nY9Eo5l", string.Empty);
		// The stored value is the same one DisableAds writes, so once ads are disabled they stay
		// off on later launches.
		if (dA == "ssfo75fb")
		{
			adsEnabled = false;
		}
	}

	void OnEnable()
	{
		// This subscription is paired with the removal in OnDisable, so a disabled or destroyed
		// manager gets no Chartboost reward calls.
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}
	void OnDisable()
	{
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}

	void Start () 
	{
		// Market.Other matches no case, so adcolonyAppId keeps its empty default and AdColony is
		// never configured.
		switch (market)
		{
		case Market.GooglePlay:
			adcolonyAppId = adcolonyAppId_GP;
			adcolonyZone = adcolonyZone_GP;
			adcolonyZoneV4VC = adcolonyZoneV4VC_GP;

			unityadsGameId = unityadsGameId_GP;
			break;
		case Market.Amazon:
			adcolonyAppId = adcolonyAppId_Amazon;
			adcolonyZone = adcolonyZone_Amazon;
			adcolonyZoneV4VC = adcolonyZoneV4VC_Amazon;
			break;
		case Market.AppStore:
			adcolonyAppId = adcolonyAppId_AppStore;
			adcolonyZone = adcolonyZone_AppStore;
			adcolonyZoneV4VC = adcolonyZoneV4VC_AppStore;

			unityadsGameId = unityadsGameId_AppStore;
			break;
		}

		if (MarketUsingUnityAds())
		{
			Advertisement.Initialize(unityadsGameId);
		}

		// AdColony is set up only when an app ID is present; both the regular zone and the reward
		// zone are registered in one call.
		if (adcolonyAppId != null && !adcolonyAppId.Equals(string.Empty)) {
			AdColony.Ads.Configure(adcolonyAppId, null, new string[] { adcolonyZone, adcolonyZoneV4VC });
			// Each loaded ad is sorted by zone ID into the reward slot or the regular slot, and
			// the Show methods read those slots.
			AdColony.Ads.OnRequestInterstitial += (ad) => {
				if (ad.ZoneId == adcolonyZoneV4VC)
				{
					_adReward = ad;
				}
				else if (ad.ZoneId == adcolonyZone)
				{
					_adRegular = ad;
				}
			};
			AdColony.Ads.OnRewardGranted += (zoneId, success, name, amount) => OnV4VCResult(zoneId, success, name, amount);
			AdColony.Ads.OnExpiring += (ad) => {
				if (ad.ZoneId == adcolonyZoneV4VC)
				{
					_adReward = null;
				}
				else if (ad.ZoneId == adcolonyZone)
				{
					_adRegular = null;
				}
			};
		}

		// The first interstitial can appear only after 9 seconds of scaled game time.
		timeToShowAdsDelay = 9;

		if (autoLoadNextScene)
		{
			Application.LoadLevel(levelName);
		}
	}

	public float timeToShowAdsDelay;
	void Update()
	{
		if (timeToShowAdsDelay > 0 && adsEnabled)
		{
			timeToShowAdsDelay -= Time.deltaTime;
			// Clamping to exactly 0 matters because ShowAds tests for equality with 0, not for a
			// value at or below it.
			if (timeToShowAdsDelay<=0)
			{
				timeToShowAdsDelay = 0;
			}
		}
	}

	public void ShowAds(Location loc)
	{
		// While the countdown runs, or after ads are disabled, calls are silently ignored.
		if (timeToShowAdsDelay == 0 && adsEnabled)
		{
			// check location
			switch (loc)
			{
			case Location.MainMenu:
				if (adsInMainMenu)
				{
					ShowThreeAdsType();
				}
				break;
			case Location.Garage:
				if (adsInGarage)
				{
					ShowThreeAdsType();
				}
				break;
			case Location.Loading:
				if (adsInLoading)
				{
					ShowThreeAdsType();
				}
				break;
			case Location.Pause:
				if (adsAtPause)
				{
					// Pause and InGame skip the rotation and go straight to Chartboost, but
					// ResetAdsTimer still advances curAdsId.
					Chartboost.showInterstitial(CBLocation.Default);
					ResetAdsTimer();
				}
				break;
			case Location.MissionEnd:
				if (adsAtMissionEnd)
				{
					ShowThreeAdsType();
				}
				break;
			case Location.InGame:
				if (adsInGame)
				{
					Chartboost.showInterstitial(CBLocation.Default);
					ResetAdsTimer();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Tries the current network first and falls back to the others. For AdColony the order is its
	/// cached ad, then Unity Ads if the market uses it and the zone is ready, then Chartboost.
	/// </summary>
	void ShowThreeAdsType()
	{
		// show ads and change shower of ads
		switch (curAdsId)
		{
		case Ads.AdColony:
			if (_adRegular != null)
			{
				AdColony.Ads.ShowAd(_adRegular);
			}
			else
			{
				if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsDefaultZone))
				{
					Advertisement.Show(unityadsDefaultZone);
				}
				else
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
			}
			break;
		case Ads.UnityAds:
			if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsDefaultZone))
			{
				Advertisement.Show(unityadsDefaultZone);
			}
			else
			{
				if (_adRegular != null)
				{
					AdColony.Ads.ShowAd(_adRegular);
				}
				else
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
			}
			break;
		// Chartboost has no fallback, and the interstitial is requested whether or not one is
		// cached.
		case Ads.Chartboost:
			Chartboost.showInterstitial(CBLocation.Default);
			break;
		}
		ResetAdsTimer();
	}

	public void  ShowMoreGames()
	{
		if (market == Market.GooglePlay)
		{
			Application.OpenURL(pubLinkGP);
		}
		else if (market == Market.Amazon)
		{
			Application.OpenURL(pubLinkAm);
		}
		else if (market == Market.AppStore)
		{
			Application.OpenURL(pubLinkIOS);
		}
	}

	/// <summary>
	/// Returns true when some network started a rewarded video. The reward itself is granted later,
	/// when a completion callback reaches RewardUser.
	/// </summary>
	public bool ShowAdsReward(int id)
	{
		// rewardId is set before any ad starts so that a completion callback can tell which reward
		// to grant.
		rewardId = id;
		bool adsShowed = false;
		switch (curAdsV4VCId)
		{
		case Ads.AdColony:
			if (_adReward != null)
			{
				adsShowed = true;
				AdColony.Ads.ShowAd(_adReward);
			}
			else if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
			{
				adsShowed = true;
				ShowOptions options = new ShowOptions();
				options.resultCallback = HandleShowResult;
				Advertisement.Show(unityadsZoneV4VC, options);
			}
			else if (Chartboost.hasRewardedVideo(CBLocation.Default))
			{
				adsShowed = true;
				Chartboost.showRewardedVideo(CBLocation.Default);
			}
			else
			{
				adsShowed = false;
			}
			break;
		case Ads.UnityAds:
			if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
			{
				adsShowed = true;
				ShowOptions options = new ShowOptions();
				options.resultCallback = HandleShowResult;
				Advertisement.Show(unityadsZoneV4VC, options);
			}
			else if (_adReward != null)
			{
				adsShowed = true;
				AdColony.Ads.ShowAd(_adReward);
			}
			else if (Chartboost.hasRewardedVideo(CBLocation.Default))
			{
				adsShowed = true;
				Chartboost.showRewardedVideo(CBLocation.Default);
			}
			else
			{
				adsShowed = false;
			}
			break;
		case Ads.Chartboost:
			if (Chartboost.hasRewardedVideo(CBLocation.Default))
			{
				adsShowed = true;
				Chartboost.showRewardedVideo(CBLocation.Default);
			}
			else if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
			{
				adsShowed = true;
				ShowOptions options = new ShowOptions();
				options.resultCallback = HandleShowResult;
				Advertisement.Show(unityadsZoneV4VC, options);
			}
			else if (_adReward != null)
			{
				adsShowed = true;
				AdColony.Ads.ShowAd(_adReward);
			}
			else
			{
				adsShowed = false;
			}
			break;
		}

		// The wrap goes to UnityAds, not AdColony, so the order runs AdColony, UnityAds,
		// Chartboost, UnityAds, Chartboost, and so on.
		curAdsV4VCId += 1;
		if (curAdsV4VCId > Ads.Chartboost)
		{
			curAdsV4VCId = Ads.UnityAds;
		}

		// Preloads a video for the next call on any network that has none cached right now.
		if (!Chartboost.hasRewardedVideo(CBLocation.Default))
		{
			Chartboost.cacheRewardedVideo(CBLocation.Default);
		}
		if (_adReward == null)
		{
			AdColony.Ads.RequestInterstitialAd(adcolonyZoneV4VC);
		}

		return adsShowed;
	}

	void RewardUser()
	{
		// Each case resets rewardId to -1 before granting, so a duplicate callback for the same ad
		// grants nothing.
		switch (rewardId)
		{
		case 0: // extra slot
			rewardId = -1;
			// Rewards 0 and 1 need a SciFiGarageController in the current scene.
			FindObjectOfType<SciFiGarageController>().UnlockExtraSlot();
			break;
		case 1: // extra weapon
			rewardId = -1;
			FindObjectOfType<SciFiGarageController>().UnlockExtraWeapon();
			break;
		case 2: // extra coins
			rewardId = -1;
			// The coin reward works in either garage scene: it uses the sci-fi controller if
			// present, otherwise GarageController.
			if (FindObjectOfType<SciFiGarageController>())
			{
				FindObjectOfType<SciFiGarageController>().AddCoins(500);
			}
			else
			{
				FindObjectOfType<GarageController>().AddCoins(500);
			}
			break;
		}
	}

	void OnV4VCResult(string zoneId, bool success, string name, int amount)
	{
		// Only a successful AdColony reward grants; the zone, name and amount are ignored.
		if (success)
		{
			RewardUser();
		}
	}

	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		// Only a fully watched Unity Ads video grants the reward; skipped and failed shows only
		// log.
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			RewardUser();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	/// <summary>
	/// Switches ads off for this session and saves the flag that Awake reads on later launches.
	/// </summary>
	public void DisableAds()
	{
		adsEnabled = false;

		PlayerPrefs.SetString ("nY9Eo5l", "ssfo75fb");
	}

	// reward
	int rewardId = -1;

	/// <summary>
	/// Advances the interstitial rotation with the same wrap as the rewarded one, restarts the
	/// countdown, and requests a new regular AdColony ad if none is cached.
	/// </summary>
	void ResetAdsTimer()
	{
		curAdsId += 1;
		if (curAdsId > Ads.Chartboost)
		{
			curAdsId = Ads.UnityAds;
		}
		
		timeToShowAdsDelay = delayBetweenAds;

		if (_adRegular == null)
		{
			AdColony.Ads.RequestInterstitialAd(adcolonyZone);
		}
	}

	/// <summary>
	/// Unity Ads is used only for GooglePlay and AppStore; the Unity Ads branches in both Show
	/// paths check this first.
	/// </summary>
	bool MarketUsingUnityAds()
	{
		if (market == Market.GooglePlay || market == Market.AppStore)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Chartboost's reward amount is ignored; what the user gets depends only on rewardId.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		RewardUser();
	}
}
