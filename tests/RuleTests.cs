/*
 * Drives the game through Play's helpers and direct calls into AdsManager, AdColony, node triggers
 * and Positioning, then checks printed lines, UI text and PlayerPrefs. Each read of the output
 * clears it, so every expected string covers only what happened since the previous read.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
	/// <summary>
	/// Joins printed lines with "|" so a run of outputs compares as one string.
	/// </summary>
	string Shown() { return Printed().Replace(Environment.NewLine, "|"); }

	[Fact]
	public void BuyDialog_SkinAndSlotKinds_NoMoneyOffersCoins()
	{
		// The seeded 19000 sits below the 20000 skin price asserted next.
		PlayerPrefs.SetInt("Coins", 19000);
		Start("Garage", "run 0.1", "click Garage OnBtnSkins 3");
		Assert.Equal("SKIN 20000", Text("BuyItemName") + " " + Text("BuyItemPrice"));
		Do("click Garage OnBtnBuy");
		Assert.Equal("Skin3", Get<MeshRenderer>("Body").material.name);
		Do("click Garage OnBtnSlots 2");
		Assert.Equal("WEAPON SLOT 10000", Text("BuyItemName") + " " + Text("BuyItemPrice"));
		Do("click Garage OnBtnBuy");
		Assert.NotNull(Find("DlgFreeCoins"));
		Assert.Equal(0, Pref("Coins"));
		Assert.Equal(0, Pref("Slot_2"));
	}

	[Fact]
	public void Interstitials_StartDelay_DelayBetween_AskedAtSceneStart_LocationSwitches_PauseUsesChartboost()
	{
		StartGame("run 2.9");
		// Discards the startup output so only ad lines are compared below.
		Printed();
		// At 2.9 seconds this call prints nothing; after 0.2 more seconds one call shows an ad and
		// the call right after it prints nothing, which gives the single expected line.
		AdsManager.Instance.ShowAds(Location.Garage);
		Do("run 0.2");
		AdsManager.Instance.ShowAds(Location.Garage);
		AdsManager.Instance.ShowAds(Location.Garage);
		Assert.Equal("[ad] Unity Ads video|", Shown());
		AdsManager.Instance.delayBetweenAds = 0;
		// With no gap between ads, loading the Garage prints an ad right after its scene line, so
		// the scene start asks for an ad on its own.
		Do("run 31", "click Utils LoadScene Garage", "run 0.1");
		Assert.Equal("[scene] Garage|[ad] Unity Ads video|", Shown());
		AdsManager.Instance.adsInGarage = false;
		// With adsInGarage off this call prints nothing, while the Pause call still shows a
		// Chartboost interstitial.
		AdsManager.Instance.ShowAds(Location.Garage);
		AdsManager.Instance.ShowAds(Location.Pause);
		Assert.Equal("[ad] Chartboost interstitial Default|", Shown());
	}

	[Fact]
	public void Amazon_NoUnityAds_AdColonyAndChartboostFallBack_AmazonLinks()
	{
		Host.Start("Init");
		// The market is set before any time runs, so all of Init's 10 seconds run as Amazon.
		AdsManager.Instance.market = Market.Amazon;
		Do("run 10");
		AdsManager.Instance.delayBetweenAds = 0;
		Printed();
		foreach (Location location in new[] { Location.Garage, Location.MainMenu, Location.Loading, Location.MissionEnd })
			AdsManager.Instance.ShowAds(location);
		// The four locations alternate Chartboost and AdColony, with no Unity Ads line.
		Assert.Equal("[ad] Chartboost interstitial Default|[ad] AdColony zone-amazon|[ad] Chartboost interstitial Default|[ad] AdColony zone-amazon|", Shown());
		// The first rewarded call returns false and the second returns true, leaving the coin
		// label at 1500.
		Assert.False(AdsManager.Instance.ShowAdsReward(2));
		Assert.True(AdsManager.Instance.ShowAdsReward(2));
		Assert.Equal("1500", Text("LblCoins"));
		Do("click Garage OnBtnMore", "click AdsManager ShowMoreGames", "click Utils LoadScene VehicleGarage", "run 0.1");
		Assert.Contains("[open] https://www.amazon.com/s?k=Sample+Studio|[open] https://www.amazon.com/Apps-Games-Sample", Shown());
		Assert.Null(Find("BtnRate"));
		Assert.Null(Find("BtnMarket"));
	}

	[Fact]
	public void RewardedVideos_RotateAndWrap_RewardGrantedOnlyOnce()
	{
		StartGame();
		Printed();
		for (int i = 0; i < 4; i++) AdsManager.Instance.ShowAdsReward(2);
		// Four calls go Unity, Unity, Chartboost, then back to Unity, so the rotation wraps after
		// three.
		Assert.Equal("[ad] Unity Ads rewardedVideo|[log] The ad was successfully shown.|[ad] Unity Ads rewardedVideo|[log] The ad was successfully shown.|"
			+ "[ad] Chartboost rewarded video Default|[ad] Unity Ads rewardedVideo|[log] The ad was successfully shown.|", Shown());
		Assert.Equal("3000", Text("LblCoins"));
		// Replaying the reward zone directly leaves coins at 3000.
		AdColony.Ads.ShowAd(new AdColony.InterstitialAd { ZoneId = "zone-gp-reward" });
		Assert.Equal("3000", Text("LblCoins"));
	}

	[Fact]
	public void Checkpoints_CountOnlyTheNextNodeOnce_ScoreAndRank()
	{
		Start("Level1", "run 0.1");
		Collider rider = Get<Collider>("Rider3");
		AIVehicle2 ai = rider.GetComponent<AIVehicle2>();
		// Node1 before Node0 is not counted, and a second Node0 entry adds nothing, so the total
		// stays 1.
		Find("Node1").SendMessage("OnTriggerEnter", rider);
		Find("Node0").SendMessage("OnTriggerEnter", rider);
		Find("Node0").SendMessage("OnTriggerEnter", rider);
		Assert.Equal(1, ai.totalWaypoint);
		ai.SetNextDestination(Find("Node0").transform);
		Assert.Equal(1, ai.totalWaypoint);
		// Nodes 1 to 14 in order complete the lap, giving 15 nodes per lap.
		for (int i = 1; i < 15; i++) Find("Node" + i).SendMessage("OnTriggerEnter", rider);
		Assert.Equal(2, ai.currentLap);
		Do("run 0.02");
		VehiclePosition position = rider.GetComponent<VehiclePosition>();
		// For example, a rider 3.2 units past Node14 is expected to score 150032, compared to one
		// decimal place.
		Assert.Equal(150000 + 10 * Vector3.Distance(rider.transform.position, Find("Node14").transform.position), position.overallScore, 1);
		Assert.Equal("1   Rider 3", Text("Standing1"));
	}

	[Fact]
	public void Finish_FourthPlace_EarnsNothing_SendsFailed()
	{
		Race("0.3");
		Assert.Equal(" You Finished 4 !!! ", Text("FinishPlace"));
		Assert.Null(Find("FinishReward"));
		Assert.Equal(1000, Pref("Coins"));
		Assert.Equal(0, Pref("LevelUnlocked2"));
		Assert.Contains("[analytics] level_0_failed", Printed());
	}

	[Fact]
	public void CompletedLevels_OnlyGrow()
	{
		PlayerPrefs.SetInt("CompletedLevels", 2);
		Start("Level1", "run 0.1");
		Positioning positioning = UnityEngine.Object.FindObjectOfType<Positioning>();
		positioning.UnlockLevel();
		Assert.Equal(2, Pref("CompletedLevels"));
		// With CurrentLevel unset the stored 2 is kept; at CurrentLevel 2 it rises to 3.
		PlayerPrefs.SetInt("CurrentLevel", 2);
		positioning.UnlockLevel();
		Assert.Equal(3, Pref("CompletedLevels"));
	}

	[Fact]
	public void Ai_FullLockBrakes_ThrottleStaysInRange_RaysSteerAway()
	{
		Start("Level1", "run 0.1");
		AIVehicle2 ai = Get<AIVehicle2>("Rider1");
		Transform rider = ai.transform;
		Vector3 ahead = ai.destination.position - rider.position;
		// Turns the rider 90 degrees left of its destination, which should give full right steer
		// and braking at 0.9 throttle.
		rider.rotation = Quaternion.LookRotation(Quaternion.AngleAxis(-90, Vector3.up) * ahead);
		Do("run 0.02");
		Assert.Equal(1f, ai.AISteer);
		Assert.True(ai.AIBrake);
		Assert.Equal(0.9f, ai.AIAccel, 3);
		rider.rotation = Quaternion.LookRotation(ahead);
		// Puts the rock 10 units ahead and 25 degrees right, which should steer about -0.3 with no
		// brake and full throttle.
		Find("Rock").transform.position = rider.position + Quaternion.AngleAxis(25, Vector3.up) * ahead.normalized * 10;
		Do("run 0.02");
		Assert.Equal(-0.3f, ai.AISteer, 1);
		Assert.False(ai.AIBrake);
		Assert.Equal(1f, ai.AIAccel);
	}
}
