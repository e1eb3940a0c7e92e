/*
 * Drives the game through the Play base class. Each test stores PlayerPrefs values and starts a
 * scene with command strings: "run" takes seconds, and "click" takes an object, a method and an
 * optional argument. Do adds more commands, and the test then checks the current Scene, stored
 * prefs, UI texts, components and the lines returned by Printed. Several checks rest on amounts
 * that build up across steps, such as the 1000-coin first-run bonus and the 500-coin video reward,
 * so changing one price or reward moves more than one test. J25 alone runs without a scene,
 * testing AnalyticsParameterBuilder directly.
 */
using System;
using System.Collections.Generic;
using HWRWeaponSystem;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job of ../shared/JOBS.md, numbered as there.</summary>
public class JobTests : Play
{
	[Fact]
	public void J01_StartUp_KeepsAdsManager_FadesTheLogo_ReachesTheGarage()
	{
		Start("Init", "run 0.5");
		Assert.Equal("Splash", Scene);
		// Half a second in, the logo is mid-fade, so its alpha must lie between 0.2 and 0.8.
		Assert.InRange(Get<Image>("Logo").color.a, 0.2f, 0.8f);
		Assert.True(AdsManager.Instance.adsEnabled);
		// At 5.5 s the splash is still up; by 7 s the game has moved on to the Garage.
		Do("run 5");
		Assert.Equal("Splash", Scene);
		Assert.InRange(Get<Image>("Logo").color.a, 0.05f, 0.8f);
		Do("run 1.5");
		Assert.Equal("Garage", Scene);
		// The AdsManager found in the Garage is the instance made in Init, so it survived the
		// scene change.
		Assert.Same(AdsManager.Instance, Get<AdsManager>("AdsManager"));
	}

	[Fact]
	public void J02_UtilsLoadsTheNamedScene()
	{
		Start("Garage", "click Utils LoadScene VehicleGarage");
		Assert.Equal("VehicleGarage", Scene);
	}

	[Fact]
	public void J03_FirstRun_FitsWeapon0_AddsCoinsOnce_ShowsLockers()
	{
		PlayerPrefs.SetInt("Coins", 200);
		Start("Garage", "run 0.1", "click Garage OnBtnOpenWeaponsPanel");
		// The 200 seeded coins show as 1200 after the first Garage start, so the first run adds
		// 1000.
		Assert.Equal("1200", Text("LblCoins"));
		Assert.NotNull(Find("WeaponModel0"));
		Assert.Null(Find("WeaponLocker0"));
		Assert.NotNull(Find("WeaponLocker1"));
		// A second Garage start leaves Coins at 1200, so the first-run bonus is not added again.
		Start("Garage", "run 0.1");
		Assert.Equal(1200, Pref("Coins"));
		Assert.Equal(1, Pref("Slot_0"));
	}

	[Fact]
	public void J04_FitWeapons_TogglesUpToTheSlotCount_KeepsTheLast()
	{
		// Slots 0 and 1 are open, and weapon 0 is fitted on the first run. Fitting weapon 2 fills
		// the cap of two and disables the Weapon3 button.
		PlayerPrefs.SetInt("WeaponUnlocked_2", 1);
		PlayerPrefs.SetInt("Slot_1", 1);
		Start("Garage", "run 0.1", "click Garage OnBtnOpenWeaponsPanel", "click Garage OnBtnWeapons 2");
		Assert.NotNull(Find("WeaponModel2"));
		Assert.Equal(1, Pref("Weapon_2"));
		Assert.False(Get<Button>("Weapon3").interactable);
		// Clicking 2 again unfits it. Clicking 0, now the only fitted weapon, leaves it in place,
		// and the free slot makes Weapon3 clickable again.
		Do("click Garage OnBtnWeapons 2", "click Garage OnBtnWeapons 0");
		Assert.Null(Find("WeaponModel2"));
		Assert.NotNull(Find("WeaponModel0"));
		Assert.True(Get<Button>("Weapon3").interactable);
	}

	[Fact]
	public void J05_FitSlots_ShowsSlotModels_RaisesTheCap()
	{
		PlayerPrefs.SetInt("Coins", 9000);
		Start("Garage", "run 0.1", "click Garage OnBtnOpenSlotsPanel");
		// The slots panel hides the weapon models; the material names show slot 0 open and slot 2
		// closed.
		Assert.Null(Find("WeaponModel0"));
		Assert.Equal("SlotActive", Get<MeshRenderer>("SlotModel0Mesh").material.name);
		Assert.Equal("SlotInactive", Get<MeshRenderer>("SlotModel2Mesh").material.name);
		// Buying slot 2 opens it and disables its button. The third slot raises the weapon cap, so
		// Weapon3 becomes clickable.
		Do("click Garage OnBtnSlots 2", "click Garage OnBtnBuy");
		Assert.Equal("SlotActive", Get<MeshRenderer>("SlotModel2Mesh").material.name);
		Assert.False(Get<Button>("Slot2").interactable);
		Do("click Garage OnBtnOpenWeaponsPanel");
		Assert.True(Get<Button>("Weapon3").interactable);
	}

	[Fact]
	public void J06_ChooseSkin_StoresAppliesHighlights()
	{
		PlayerPrefs.SetInt("SkinUnlocked_2", 1);
		Start("Garage", "run 0.1", "click Garage OnBtnSkins 2");
		// Choosing an unlocked skin stores its index and puts its material on the body. The skins
		// panel then greys the chosen tile and leaves the others white.
		Assert.Equal(2, Pref("Skin"));
		Assert.Equal("Skin2", Get<MeshRenderer>("Body").material.name);
		Do("click Garage OnBtnOpenSkinsPanel");
		Assert.Equal(Color.grey, Get<Image>("Skin2").color);
		Assert.Equal(Color.white, Get<Image>("Skin0").color);
	}

	[Fact]
	public void J07_BuyWithCoins_DeductsUnlocksFits()
	{
		PlayerPrefs.SetInt("Coins", 21000);
		Start("Garage", "run 0.1", "click Garage OnBtnWeapons 3");
		// Selecting locked weapon 3 fills the buy dialog with its name and a price of 6000.
		Assert.Equal("WEAPON", Text("BuyItemName"));
		Assert.Equal("6000", Text("BuyItemPrice"));
		Do("click Garage OnBtnBuy", "click Garage OnBtnSkins 1", "click Garage OnBtnBuy");
		// With the 1000 first-run bonus that J03 shows, 21000 becomes 22000. The weapon leaves
		// 16000, so the final 6000 means skin 1 cost 10000.
		Assert.Equal(6000, Pref("Coins"));
		Assert.NotNull(Find("WeaponModel3"));
		Assert.Equal(1, Pref("Weapon_3"));
		// A fresh Garage start shows no lockers for the bought skin or weapon, so both purchases
		// were stored.
		Start("Garage", "run 0.1", "click Garage OnBtnOpenSkinsPanel");
		Assert.Null(Find("SkinLocker1"));
		Do("click Garage OnBtnOpenWeaponsPanel");
		Assert.Null(Find("WeaponLocker3"));
	}

	[Fact]
	public void J08_RewardedVideos_UnlockSlotAndWeapon_AddCoins()
	{
		StartGame("click Garage OnBtnSlots 1");
		// Locked slot 1 and weapon 1 open video dialogs, and accepting each one unlocks the item
		// without spending coins.
		Assert.NotNull(Find("DlgVideoSlot"));
		Do("click Garage OnBtnUnlockSlot", "click Garage OnBtnWeapons 1");
		Assert.NotNull(Find("DlgVideoWeapon"));
		Do("click Garage OnBtnUnlockWeapon", "click Garage OnBtnFreeCoins");
		Assert.Equal(1, Pref("Slot_1"));
		Assert.Equal(1, Pref("Weapon_1"));
		// The free-coins video adds 500 to the 1000 a new game holds (J14 and J18 start from 1000
		// too), giving 1500.
		Assert.Equal("1500", Text("LblCoins"));
		Start("Garage", "run 0.1", "click Garage OnBtnOpenWeaponsPanel");
		Assert.Null(Find("WeaponLocker1"));
	}

	[Fact]
	public void J09_Play_ListsLevels_StoresTheLevel_LoadsIt5sLater()
	{
		StartGame("run 4");
		// Ads are allowed again at once. The Printed call drops the output gathered so far, so the
		// count below covers only the two clicks.
		AdsManager.Instance.delayBetweenAds = 0;
		Printed();
		Do("click Garage OnBtnPlay");
		Assert.Null(Find("GarageGui"));
		Assert.True(Get<Button>("LevelButton0").interactable);
		Assert.False(Get<Button>("LevelButton1").interactable);
		Do("click Garage OnBtnLevel 1");
		Assert.Equal(1, Pref("CurrentLevel"));
		Assert.NotNull(Find("LoadingGui"));
		// Together, the Play click and the level click produce exactly two ad lines.
		Assert.Equal(2, Printed().Split("[ad]").Length - 1);
		// Level index 1 loads the scene Level2, and only after 5 s: the Garage is still current at
		// 4.9 s and has been replaced at 5.1 s.
		Do("run 4.9");
		Assert.Equal("Garage", Scene);
		Do("run 0.2");
		Assert.Equal("Level2", Scene);
	}

	[Fact]
	public void J10_Links_OpenTheirAddresses_WithEvents()
	{
		// The last expected entry is the same store page opened on two consecutive output lines.
		StartGame("click Garage OnBtnFb", "click Garage OnBtnVk", "click Garage OnBtnRate", "click Garage OnBtnMore",
			"click AdsManager ShowMoreGames");
		string printed = Printed();
		foreach (string line in new[] { "[analytics] Facebook_Link_Opened", "[open] https://facebook.com/samplestudio",
			"[open] https://vk.com/samplestudio", "[analytics] Rate_Link_Opened", "[analytics] More_Link_Opened",
			"[open] https://play.google.com/store/apps/developer?id=Sample+Studio\n[open] https://play.google.com/store/apps/developer?id=Sample+Studio" })
			Assert.Contains(line, printed);
	}

	[Fact]
	public void J11_Skybox_FollowsTheDropdown()
	{
		// Dropdown value 2 selects the skybox material named Sky2.
		Start("Garage", "click Skybox ChangeSkybox 2");
		Assert.Equal("Sky2", RenderSettings.skybox.name);
	}

	[Fact]
	public void J12_VehicleGarage_BrowsesWraps_BuysWithConfirm_EarnsCoinsByVideo()
	{
		PlayerPrefs.SetInt("Coins", 1500);
		StartGame("click Utils LoadScene VehicleGarage", "run 0.1");
		Assert.NotNull(Find("BtnPlay"));
		Assert.NotNull(Find("BtnRate"));
		// Prev from the first vehicle wraps round to Vehicle2, the last one; two Next clicks then
		// go 2, 0, 1.
		Do("click VehicleGarage OnBtnPrev");
		Assert.NotNull(Find("Vehicle2"));
		Do("click VehicleGarage OnBtnNext", "click VehicleGarage OnBtnNext");
		// Vehicle 1 is not owned, so its price is shown and the play button is hidden.
		Assert.Equal(" price: 2000", Text("LblPrice"));
		Assert.Null(Find("BtnPlay"));
		// The 1500 seeded coins plus the 1000 first-run bonus make 2500. After the confirm dialog,
		// the 2000 purchase goes through, selects vehicle 1 and leaves 500.
		Do("click VehicleGarage OnBtnBuy");
		Assert.NotNull(Find("DlgBuyVehicle"));
		Do("click VehicleGarage OnBtnBuyOk");
		Assert.Equal(1, Pref("CurrentSelectedVehicle"));
		Assert.NotNull(Find("BtnPlay"));
		// With 500 left, Buy on the next vehicle opens the rewarded-video dialog instead.
		// Accepting it adds 500, so the label reads 1000, and Exit prints a quit line.
		Do("click VehicleGarage OnBtnNext", "click VehicleGarage OnBtnBuy");
		Assert.NotNull(Find("DlgRewardedVideo"));
		Do("click VehicleGarage OnBtnFreeCoinsOk", "click VehicleGarage OnBtnExit");
		Assert.Equal("1000", Text("LblCoins"));
		Assert.Contains("[quit]", Printed());
	}

	[Fact]
	public void J13_VehicleGarageLevels_LockedAreDimmed_OpenOneLoads()
	{
		Start("VehicleGarage", "click VehicleGarage OnBtnPlay");
		// A locked level button is dimmed to alpha 0.25, and clicking it leaves CurrentLevel at 0.
		Assert.Equal(0.25f, Get<Image>("LevelButton2").color.a);
		Do("click LevelButton2 OnBtnSelectLevel");
		Assert.Equal(0, Pref("CurrentLevel"));
		// An open level button stores its index; the named scene is then loaded directly.
		Do("click LevelButton1 OnBtnSelectLevel", "click VehicleGarage OnBtnSelectLevel Level1");
		Assert.Equal(1, Pref("CurrentLevel"));
		Assert.Equal("Level1", Scene);
	}

	[Fact]
	public void J14_PurchaseCoins_AddsCoins_TurnsAdsOff()
	{
		StartGame("click Utils LoadScene VehicleGarage", "run 0.1");
		UnityEngine.Object.FindObjectOfType<GarageController>().PurchaseCoins(5000);
		// 1000 from a new game plus the 5000 bought gives 6000, and the purchase also turns ads
		// off.
		Assert.Equal(6000, Pref("Coins"));
		Assert.False(AdsManager.Instance.adsEnabled);
	}

	[Fact]
	public void J15_RaceStart_PutsTheSelectedVehicleInAsPlayer()
	{
		PlayerPrefs.SetInt("CurrentSelectedVehicle", 1);
		PlayerPrefs.SetInt("Skin", 3);
		Start("Level1", "run 0.1");
		// CurrentSelectedVehicle 1 spawns Bike1 as the player. Its AI is off, it has no
		// NavMeshAgent and it uses touch control. The camera follows it, and it wears skin 3.
		GameObject player = Find("Bike1(Clone)");
		Assert.False(player.GetComponent<AIVehicle2>().enabled);
		Assert.Equal("Player", player.GetComponent<VehiclePosition>().racerName);
		Assert.Equal(ControlMode.touch, player.GetComponent<BikeControl>().controlMode);
		Assert.Null(player.GetComponent<NavMeshAgent>());
		Assert.Same(player.transform, Get<BikeCamera>("Camera").target);
		Assert.Equal("Skin3", player.GetComponentsInChildren<MeshRenderer>()[0].material.name);
		// The player starts last of four. With no CurrentLevel stored, the start event names level
		// 0.
		Assert.Contains("4   Player", Text("Standing4"));
		Assert.Contains("[analytics] level_0_started", Printed());
	}

	[Fact]
	public void J16_AiRiders_FollowTheTrack_KeepThrottle_UseNitro_CountWaypoints()
	{
		Start("Level1");
		AIVehicle2[] riders = { Get<AIVehicle2>("Rider1"), Get<AIVehicle2>("Rider2"), Get<AIVehicle2>("Rider3") };
		bool nitro = false;
		// The loop runs 100 half-second steps, 50 s in all. After each step every rider must keep
		// its throttle between 0.75 and 1 and stay within 9 units of the circle of radius
		// Scenes.Radius centred at (Radius, 0, 0), which passes through the origin.
		for (int i = 0; i < 100; i++)
		{
			Do("run 0.5");
			foreach (AIVehicle2 ai in riders)
			{
				nitro |= ai.AIShift;
				Assert.InRange(ai.AIAccel, 0.75f, 1f);
				Assert.InRange(Vector3.Distance(ai.transform.position, new Vector3(Scenes.Radius, 0, 0)), Scenes.Radius - 9, Scenes.Radius + 9);
			}
		}
		// Some rider used nitro at some step, and each rider passed between 30 and 50 waypoints.
		Assert.True(nitro);
		foreach (AIVehicle2 ai in riders) Assert.InRange(ai.totalWaypoint, 30, 50);
	}

	[Fact]
	public void J17_Standings_FollowTheScore()
	{
		// Steering 0.5 with full throttle and nitro for 8 s puts the player first of four, on lap
		// 1 of 2.
		Start("Level1", "click GuiConnector BikeSteer 0.5", "click GuiConnector BikeAccelForward 1",
			"click GuiConnector BikeShift true", "run 8");
		Assert.Equal("1   Player", Text("Standing1"));
		Assert.Equal(" Pos :  1  /  4", Text("Pos"));
		Assert.Equal(" Lap :  1  /  2", Text("Lap"));
	}

	[Fact]
	public void J18_Finish_First_EarnsCoins_UnlocksTheNextLevel_Pauses()
	{
		// Finishing first pays 1000 on top of a new game's 1000, giving 2000. It also records one
		// completed level, unlocks the next level and sets timeScale to 0.
		Race("1", true);
		Assert.Equal(" You Finished 1 !!! ", Text("FinishPlace"));
		Assert.Equal("Rewarded Coins: 1000", Text("FinishReward"));
		Assert.Equal(2000, Pref("Coins"));
		Assert.Contains("[ad] Unity Ads video", Printed());
		Assert.Equal(1, Pref("CompletedLevels"));
		Assert.Equal(3, Pref("LevelUnlocked2"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void J19_RideAndFight_SteersFiresSwitches_HitRiderStops()
	{
		Start("Level1", "click GuiConnector BikeAccelForward 1", "click GuiConnector OnBtnFire true", "run 0.1",
			"click GuiConnector OnBtnFire false", "click GuiConnector OnBtnChangeWeapon", "click GuiConnector BikeSteer -1", "run 3");
		string printed = Printed();
		// A 0.1 s burst of the gun hits Rider1 six times, and switching weapons announces the
		// rocket. The hit rider ends destroyed and stopped.
		Assert.Equal(6, printed.Split("fires Gun and hits Rider1").Length - 1);
		Assert.Contains("[weapon] Rocket ready", printed);
		Assert.True(Get<AIVehicle2>("Rider1").destroyed);
		Assert.Equal(0, Get<BikeControl>("Rider1").speed);
		Transform player = Find("Bike0(Clone)").transform;
		// Steering fully to -1 for 3 s carries the player more than 5 units toward negative x.
		// RestBike with the throttle released stops it.
		Assert.True(player.position.x < -5);
		Do("click GuiConnector BikeAccelForward 0", "click GuiConnector RestBike");
		Assert.Equal(0, player.GetComponent<BikeControl>().speed);
	}

	[Fact]
	public void J20_PauseMenu_FreezesResumesRestartsLeaves()
	{
		Start("Level1", "click GuiConnector BikeAccelForward 1", "run 1", "click Pause OnBtnPause");
		Vector3 at = Find("Bike0(Clone)").transform.position;
		Do("run 1");
		// While paused, the bike does not move at all over a full second. After Continue it moves,
		// and Restart puts it back at the origin.
		Assert.Equal(at, Find("Bike0(Clone)").transform.position);
		Do("click Pause OnBtnContinue", "run 1");
		Assert.NotEqual(at, Find("Bike0(Clone)").transform.position);
		Do("click Pause OnBtnRestart");
		Assert.Equal(Vector3.zero, Find("Bike0(Clone)").transform.position);
		Do("click Pause OnBtnGarage");
		Assert.Equal("Garage", Scene);
	}

	[Fact]
	public void J21_SceneMotion_WheelsPickupBillboardMirror()
	{
		Start("Level1", "run 0.1");
		Quaternion wheel = Find("BackWheel").transform.localRotation;
		Vector3 pickup = Find("Pickup").transform.TransformDirection(Vector3.forward);
		Do("run 1");
		Assert.NotEqual(wheel, Find("BackWheel").transform.localRotation);
		// A dot product under 0.5 means the pickup turned more than 60 degrees in one second.
		Assert.True(Vector3.Dot(pickup, Find("Pickup").transform.TransformDirection(Vector3.forward)) < 0.5f);
		Vector3 camera = Find("Camera").transform.TransformDirection(Vector3.forward);
		// Above 0.999, the banner faces the camera's way to within about 2.6 degrees.
		Assert.True(Vector3.Dot(camera, Find("Banner").transform.TransformDirection(Vector3.forward)) > 0.999f);
		Transform bike = Find("Bike0(Clone)").transform;
		Vector3 mirror = bike.gameObject.GetComponentsInChildren<RearLookAt>()[0].transform.TransformDirection(Vector3.forward);
		// Below -0.8, the mirror points backwards, more than about 143 degrees from the bike's
		// forward.
		Assert.True(Vector3.Dot(mirror, bike.TransformDirection(Vector3.forward)) < -0.8f);
	}

	[Fact]
	public void J22_Gizmos_Drawn_NodesTurnAwayFromTheNext()
	{
		Start("Level1", "gizmos");
		string printed = Printed();
		// Gizmo output is matched as text, so positions appear in the one-decimal Vector3 format.
		Assert.Contains("cube at (10.0, 0.0, 0.0) size (4.0, 4.0, 4.0)", printed);
		Assert.Contains("wire sphere at (4.4, 0.0, 21.9) radius 20", printed);
		Assert.Contains("sphere at (4.4, 0.0, 21.9) radius 1", printed);
		Transform node0 = Find("Node0").transform, node1 = Find("Node1").transform;
		Vector3 away = (node0.position - node1.position).normalized;
		// Node0's forward points away from Node1 to within about 2.6 degrees.
		Assert.True(Vector3.Dot(away, node0.TransformDirection(Vector3.forward)) > 0.999f);
	}

	[Fact]
	public void J23_Interstitials_WaitRotateAndRepeat()
	{
		StartGame();
		// No ad is shown before 4 s. Setting the delay to 0 then lets each location show one at
		// once.
		Assert.DoesNotContain("[ad]", Printed());
		Do("run 4");
		AdsManager.Instance.delayBetweenAds = 0;
		foreach (Location location in new[] { Location.Garage, Location.MainMenu, Location.Loading, Location.MissionEnd })
			AdsManager.Instance.ShowAds(location);
		// Garage, MainMenu and MissionEnd each give a Unity Ads video, while Loading gives a
		// Chartboost interstitial.
		Assert.Equal("[ad] Unity Ads video|[ad] Unity Ads video|[ad] Chartboost interstitial Default|[ad] Unity Ads video|",
			Printed().Replace(Environment.NewLine, "|"));
		// With the delay still at 0, 61 s in Level1 yields exactly two Chartboost interstitials.
		Do("click Utils LoadScene Level1", "run 61");
		Assert.Equal(2, Printed().Split("[ad] Chartboost interstitial").Length - 1);
	}

	[Fact]
	public void J24_AdsOff_StayOffAfterRestart()
	{
		StartGame();
		AdsManager.Instance.DisableAds();
		// Disabled ads stay off through a fresh start from Init and 16 s of play, and ShowAds then
		// prints nothing.
		Start("Init", "run 16");
		Assert.False(AdsManager.Instance.adsEnabled);
		AdsManager.Instance.ShowAds(Location.Garage);
		Assert.DoesNotContain("[ad]", Printed());
	}

	[Fact]
	public void J25_AnalyticsParameters_BuildTheDictionary_RefuseARepeatedKey()
	{
		var builder = new AnalyticsParameterBuilder().Add("level", 2).Add("coins", 500);
		// Add chains, and Build returns the pairs as a dictionary. Adding a key that is already
		// present throws ArgumentException.
		Assert.Equal(new Dictionary<string, object> { { "level", 2 }, { "coins", 500 } }, builder.Build());
		Assert.Throws<ArgumentException>(() => builder.Add("level", 3));
	}
}
