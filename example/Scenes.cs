/*
 * Builds each named scene's objects when Host's sceneLoaded handler calls Build, and sets the game
 * components' fields the way a scene file would. Engine.Load raises sceneLoaded before its
 * Activate pass, so those fields are in place before that pass calls Awake. Small helpers make
 * named objects, optionally parented or inactive, and attach labels, buttons and named materials.
 * The two garage scenes wire menus whose panels, dialogs and level pickers start inactive. Level,
 * shared by both races, lays a closed loop of trigger nodes on the circle given by OnTrack and
 * Along, then places AI riders, the spawn point with its hidden vehicles, and the HUD.
 */
using System;
using System.Linq;
using HWRWeaponSystem;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The scene files' part: builds each scene's objects with the game's classes, their fields set as
/// the scene would set them. Models are empty objects and materials are named placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>Radius of the round track: a held steer of 0.5 follows it, as BikeControl turns 2
	/// degrees a unit at full steer.</summary>
	public const float Radius = 57.3f;
	/// <summary>
	/// Count of waypoint nodes; each node sits 360 / 16 = 22.5 degrees past the one before it.
	/// </summary>
	public const int Nodes = 16;

	public static void Build(string scene)
	{
		// An unknown name prints a message and builds nothing, so that scene loads empty.
		switch (scene)
		{
			case "Init": Init(); break;
			case "Splash": Splash(); break;
			case "Garage": Garage(); break;
			case "VehicleGarage": VehicleGarage(); break;
			// Level1 races 2 laps and passes 2 as the level to unlock; Level2 races 3 laps and
			// passes 3.
			case "Level1": Level(2, 2); break;
			case "Level2": Level(3, 3); break;
			default: Console.WriteLine("no scene " + scene); break;
		}
	}

	/// <summary>
	/// Parenting with worldPositionStays false keeps the child at local zero. An object made
	/// inactive is skipped by Engine's Live and Active, so its scripts get no Awake until it is
	/// activated.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Always makes a fresh object for the component; to stack several components on one object,
	/// use Make and AddComponent instead.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component, new() { return Make(name, parent).AddComponent<T>(); }

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static Button Btn(string name, GameObject parent)
	{
		// The Image comes with the Button, so Host's show prints both a color and interactable for
		// every button built here.
		GameObject go = Make(name, parent);
		go.AddComponent<Image>();
		return go.AddComponent<Button>();
	}

	static Material Mat(string name) { return new Material { name = name }; }
	/// <summary>
	/// ToArray runs the factory at once and in index order, so each object is made once and index i
	/// matches its name suffix.
	/// </summary>
	static T[] Many<T>(int count, Func<int, T> make) { return Enumerable.Range(0, count).Select(make).ToArray(); }

	static void Init()
	{
		AdsManager ads = Add<AdsManager>("AdsManager");
		ads.market = Market.GooglePlay;
		ads.adcolonyAppId_GP = "app-gp"; ads.adcolonyZone_GP = "zone-gp"; ads.adcolonyZoneV4VC_GP = "zone-gp-reward";
		ads.adcolonyAppId_Amazon = "app-amazon"; ads.adcolonyZone_Amazon = "zone-amazon"; ads.adcolonyZoneV4VC_Amazon = "zone-amazon-reward";
		ads.adcolonyAppId_AppStore = "app-ios"; ads.adcolonyZone_AppStore = "zone-ios"; ads.adcolonyZoneV4VC_AppStore = "zone-ios-reward";
		ads.unityadsGameId_GP = "100001"; ads.unityadsGameId_AppStore = "100002";
		ads.unityadsZoneV4VC = "rewardedVideo"; ads.unityadsDefaultZone = "video";
		ads.adsInMainMenu = ads.adsInGarage = ads.adsInLoading = ads.adsAtPause = ads.adsAtMissionEnd = ads.adsInGame = true;
		ads.delayBetweenAds = 30;
		ads.autoLoadNextScene = true;
		// The ad setup is this first scene's only content; levelName names Splash as the scene
		// after it.
		ads.levelName = "Splash";
	}

	static void Splash()
	{
		GameObject logo = Make("Logo");
		logo.AddComponent<Image>();
		// The fader's nextLevelName is Garage, the scene after the splash.
		logo.AddComponent<ScreenFader>().nextLevelName = "Garage";
	}

	static void Garage()
	{
		SciFiGarageController g = Add<SciFiGarageController>("Garage");
		g.fbLink = "https://facebook.com/samplestudio";
		g.vkLink = "https://vk.com/samplestudio";
		g.rateLink = "market://details?id=com.samplestudio.bikes";
		g.googleLink = "https://play.google.com/store/apps/developer?id=Sample+Studio";
		g.amazonLink = "https://www.amazon.com/s?k=Sample+Studio";
		// The order of this array gives the level ids 0 and 1 that the level buttons below use.
		g.levels = new[] { "Level1", "Level2" };

		g.garageGui = Make("GarageGui");
		g.LblCoins = Label("LblCoins", g.garageGui);
		// Panels and dialogs start inactive, so Host's find and show skip them and their contents
		// until something activates them.
		g.slotsPanel = Make("SlotsPanel", g.garageGui, false);
		g.skinsPanel = Make("SkinsPanel", g.garageGui, false);
		g.weaponsPanel = Make("WeaponsPanel", g.garageGui, false);
		g.slots = Many(3, i => Btn("Slot" + i, g.slotsPanel));
		g.skins = Many(4, i => Btn("Skin" + i, g.skinsPanel));
		g.weapons = Many(8, i => Btn("Weapon" + i, g.weaponsPanel));
		// Each locker is a child of the button with the same index, so hiding a button also hides
		// its locker.
		g.slotsLocker = Many(3, i => Make("SlotLocker" + i, g.slots[i].gameObject));
		g.skinsLocker = Many(4, i => Make("SkinLocker" + i, g.skins[i].gameObject));
		g.weaponsLocker = Many(8, i => Make("WeaponLocker" + i, g.weapons[i].gameObject));
		g.dlgShowVideoToUnlockSlot = Make("DlgVideoSlot", g.garageGui, false);
		g.dlgShowVideoToUnlockWeapon = Make("DlgVideoWeapon", g.garageGui, false);
		g.dlgShowVideoToAddCoins = Make("DlgFreeCoins", g.garageGui, false);
		g.dlgBuy = Make("DlgBuy", g.garageGui, false);
		g.buyingItemName = Label("BuyItemName", g.dlgBuy);
		g.buyingItemPrice = Label("BuyItemPrice", g.dlgBuy);

		GameObject bike = Make("Bike");
		g.body = Add<MeshRenderer>("Body", bike);
		g.skinsMat = Many(4, i => Mat("Skin" + i));
		g.slotsGo = Many(3, i => Make("SlotModel" + i, bike));
		foreach (GameObject slot in g.slotsGo) Add<MeshRenderer>(slot.name + "Mesh", slot);
		g.weaponsGo = Many(8, i => Make("WeaponModel" + i, bike));
		g.slotActive = Mat("SlotActive");
		g.slotInactive = Mat("SlotInactive");

		g.levelGui = Make("LevelGui", null, false);
		for (int i = 0; i < g.levels.Length; i++)
		{
			Button level = Btn("LevelButton" + i, g.levelGui);
			// Ids count from 0 here, matching indexes into levels.
			CheckLevelButtonForUnlock check = level.gameObject.AddComponent<CheckLevelButtonForUnlock>();
			check.id = i;
			check.locker = Make("LevelLocker" + i, level.gameObject);
		}
		g.loadingGui = Make("LoadingGui", null, false);
		Label("LoadingText", g.loadingGui, "Loading...");

		Add<AdsRunAtStart>("AdsRunAtStart").loc = Location.Garage;
		GameObject sky = Make("Skybox");
		// The Dropdown shares the changer's object, so a Host click with value 2 first sets the
		// dropdown's value to 2, then sends the named method with no argument.
		sky.AddComponent<Dropdown>();
		sky.AddComponent<SkyboxChanger>().Skyboxes = Many(3, i => Mat("Sky" + i));
		Make("Utils").AddComponent<Utils>();
	}

	static void VehicleGarage()
	{
		GarageController g = Add<GarageController>("VehicleGarage");
		g.vehicle = Many(3, i => Make("Vehicle" + i));
		// Prices line up with vehicle by index, so the first vehicle costs 0.
		g.price = new[] { 0, 2000, 5000 };
		g.fbLink = "https://facebook.com/samplestudio";
		g.vkLink = "https://vk.com/samplestudio";
		g.rateLink = "market://details?id=com.samplestudio.bikes";
		g.googleLink = "https://play.google.com/store/apps/developer?id=Sample+Studio";
		g.amazonLink = "https://www.amazon.com/s?k=Sample+Studio";

		g.GarageGui = Make("GarageGui");
		g.BtnPlay = Btn("BtnPlay", g.GarageGui);
		g.BtnBuy = Btn("BtnBuy", g.GarageGui);
		g.BtnExit = Btn("BtnExit", g.GarageGui);
		g.btnRate = Btn("BtnRate", g.GarageGui).gameObject;
		g.btnMarket = Btn("BtnMarket", g.GarageGui).gameObject;
		g.LblPrice = Label("LblPrice", g.GarageGui);
		g.LblCoins = Label("LblCoins", g.GarageGui);
		g.DlgBuyVehicle = Make("DlgBuyVehicle", g.GarageGui, false);
		g.DlgShowRewardedVideo = Make("DlgRewardedVideo", g.GarageGui, false);

		g.LevelGui = Make("LevelGui", null, false);
		// These level numbers count from 1, unlike the ids the Garage scene gives.
		for (int n = 1; n <= 2; n++)
		{
			Button level = Btn("LevelButton" + n, g.LevelGui);
			LevelLocker locker = level.gameObject.AddComponent<LevelLocker>();
			locker.levelNum = n;
			locker.locker = Make("LevelLocker" + n, level.gameObject);
		}
	}

	/// <summary>A point of the round track, degrees along it from the start line, and outward of
	/// the racing line; the track runs clockwise seen from above.</summary>
	public static Vector3 OnTrack(float degrees, float outward = 0)
	{
		// The circle's centre is (Radius, 0, 0), so 0 degrees gives (-outward, 0, 0), putting the
		// start line at the origin. At 90 degrees with outward 0 the point is (57.3, 0, 57.3), and
		// a positive outward moves away from the centre. Radius follows from BikeControl: steer
		// 0.5 turns 1 degree a unit, so a full turn takes 360 units, and 360 / (2π) ≈ 57.3.
		double a = degrees * Math.PI / 180;
		return new Vector3(Radius, 0, 0) + new Vector3(-(float)Math.Cos(a), 0, (float)Math.Sin(a)) * (Radius + outward);
	}

	static Quaternion Along(float degrees)
	{
		double a = degrees * Math.PI / 180;
		// The heading is OnTrack's tangent, since its derivative is proportional to (sin a, 0, cos
		// a). At 0 degrees it faces +z, toward the 90-degree point.
		return Quaternion.LookRotation(new Vector3((float)Math.Sin(a), 0, (float)Math.Cos(a)));
	}

	static GameObject Place(GameObject go, Vector3 position, Quaternion rotation)
	{
		// Sets world position and rotation, so a placed object lands at the same spot whether it
		// is parented or not.
		go.transform.position = position;
		go.transform.rotation = rotation;
		return go;
	}

	static GameObject Rider(string name, string racerName, GameObject parent)
	{
		GameObject rider = Make(name, parent);
		// A solid collider. WeaponController's cast skips triggers and the shooter's own root, so
		// one rider can hit another.
		rider.AddComponent<Collider>().radius = 1;
		rider.AddComponent<NavMeshAgent>();
		BikeControl bike = rider.AddComponent<BikeControl>();
		AIVehicle2 ai = rider.AddComponent<AIVehicle2>();
		ai.raycastPoint = Make("RayPoint", rider).transform;
		ai.raycastPoint.localPosition = new Vector3(0, 0.5f, 0);
		// The mask covers every layer except 2, the layer Level puts its node gates on.
		ai.obstacleLayers = ~(1 << 2);
		rider.AddComponent<VehiclePosition>().racerName = racerName;
		BackWheel wheel = Add<BackWheel>("BackWheel", rider);
		wheel.transform.localPosition = new Vector3(0, 0.4f, -0.8f);
		wheel.axis = new Vector3(1, 0, 0);
		wheel.speedRate = 100;
		wheel.bikeControl = bike;
		return rider;
	}

	static GameObject Vehicle(int i, GameObject prefabs)
	{
		GameObject v = Rider("Bike" + i, "Bike" + i, prefabs);
		MaterialApplyer skin = v.AddComponent<MaterialApplyer>();
		skin.body = Add<MeshRenderer>("Body", v);
		skin.skinsMat = Many(4, k => Mat("Skin" + k));
		v.AddComponent<GunHanddle>();
		// Two weapons, so SwitchWeapon's index modulo 2 alternates between Gun and Rocket.
		v.AddComponent<WeaponController>().weapons = new[] { Make("Gun", v), Make("Rocket", v) };
		RearLookAt mirror = Add<RearLookAt>("Mirror", v);
		mirror.transform.localPosition = new Vector3(0.3f, 1.2f, 0.6f);
		mirror.target = Make("MirrorTarget", v).transform;
		mirror.target.localPosition = new Vector3(0, 1.2f, 1.2f);
		mirror.position = new Vector3(0, 0.1f, 0);
		return v;
	}

	/// <summary>Level1 and Level2: a round track of Nodes, three AI riders, the player's spawn
	/// point and the race's HUD.</summary>
	static void Level(int laps, int levelNumToUnlock)
	{
		RCC_AIWaypointsContainer track = Add<RCC_AIWaypointsContainer>("Waypoints");
		// Node i stands at (i + 1) × 22.5 degrees, so Node0 is at 22.5 and Node15 closes the loop
		// on the start line at 360.
		Node[] nodes = Many(Nodes, i => Place(Make("Node" + i, track.gameObject), OnTrack((i + 1) * 360f / Nodes), Quaternion.identity).AddComponent<Node>());
		foreach (Node node in nodes)
		{
			// Layer 2 keeps the gates out of the riders' obstacle mask. Each gate is a trigger of
			// radius 8.
			node.gameObject.layer = 2;
			Collider gate = node.gameObject.AddComponent<Collider>();
			gate.isTrigger = true;
			gate.radius = 8;
			// The modulo closes the loop, so Node15's next node is Node0.
			node.nextNode = nodes[(Array.IndexOf(nodes, node) + 1) % Nodes].transform;
			track.waypoints.Add(node.transform);
		}
		// The rock sits 80 degrees round the track, 5 units inside the racing line.
		Place(Make("Rock"), OnTrack(80, -5), Quaternion.identity).AddComponent<Collider>().radius = 2;

		// Rider1 starts 6 degrees ahead on the line; Rider2 and Rider3 sit on the start line, 3
		// units outside and 3 units inside.
		GameObject[] riders = {
			Place(Rider("Rider1", "Rider 1", null), OnTrack(6), Along(6)),
			Place(Rider("Rider2", "Rider 2", null), OnTrack(0, 3), Along(0)),
			Place(Rider("Rider3", "Rider 3", null), OnTrack(0, -3), Along(0)) };

		// The parent is inactive, so the vehicles under it get no Awake or frame calls and Host
		// cannot find them while they stay there.
		GameObject prefabs = Make("Prefabs", null, false);
		// OnTrack(0) is the origin, so the spawn point faces +z along the track.
		SpawnPoint spawn = Place(Make("SpawnPoint"), OnTrack(0), Along(0)).AddComponent<SpawnPoint>();
		spawn.vehicle = Many(3, i => Vehicle(i, prefabs));

		Positioning positioning = Add<Positioning>("Positioning");
		positioning.raceLaps = laps;
		positioning.levelNumToUnlock = levelNumToUnlock;
		// Three rider entries plus a trailing null give four slots, one for each standing label
		// below.
		positioning.vehiclePosition = riders.Select(r => r.GetComponent<VehiclePosition>()).Concat(new VehiclePosition[] { null }).ToArray();
		GameObject hud = Make("Hud");
		positioning.positionText = Many(4, i => Label("Standing" + (i + 1), hud));
		positioning.playerPosition = Label("Pos", hud);
		positioning.playerLap = Label("Lap", hud);
		positioning.finishGui = Make("FinishGui", null, false);
		positioning.finishPlace = Label("FinishPlace", positioning.finishGui);
		positioning.finishReward = Label("FinishReward", positioning.finishGui);
		Add<PlayerReward>("PlayerReward").lblCoins = Label("LblCoins", hud);

		BikeCamera camera = Add<BikeCamera>("Camera");
		camera.gameObject.tag = "MainCamera";
		GuiConnector connector = Add<GuiConnector>("GuiConnector", hud);
		connector.fireButtonHandler = Add<FireButtonHandler>("FireButton", hud);
		connector.bikeCamera = camera;
		Add<Pause>("Pause", hud).garageName = "Garage";
		AdsPeriodically ads = Add<AdsPeriodically>("AdsPeriodically");
		ads.loc = Location.InGame;
		ads.timeToShowAds = 30;

		// The pickup sits 45 degrees round, 5 units outside the line, and spins about the
		// vertical.
		Rotate pickup = Place(Make("Pickup"), OnTrack(45, 5), Quaternion.identity).AddComponent<Rotate>();
		pickup.axis = Vector3.up;
		pickup.speedRate = 90;
		// The banner and the marker flank the start line, 10 units outside and 10 units inside.
		GameObject banner = Place(Make("Banner"), OnTrack(0, 10), Quaternion.identity);
		banner.AddComponent<CameraFacingBillboard>();
		Label("BannerText", banner, "START / FINISH");
		GizmoObject marker = Place(Make("Marker"), OnTrack(0, -10), Quaternion.identity).AddComponent<GizmoObject>();
		marker.GSize = 2;
	}
}
