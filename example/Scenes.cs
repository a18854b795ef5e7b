using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code as their scene files would hold them. Art is blank.
/// </summary>
public static class Scenes {

	public static void Register () {
		SceneManager.scenes["Rich_Area"] = RichArea;
		SceneManager.scenes["Garage"] = Garage;
	}

	/// <summary>
	/// Transforms hold world positions, so a child's offset is added to its parent's position here.
	/// Moving the parent later leaves its children where they are.
	/// </summary>
	static GameObject Go (string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f) {
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		if(parent) {
			go.transform.position = go.transform.position + parent.transform.position;
			go.transform.SetParent(parent.transform);
		}
		return go;
	}

	static GameObject Managers () {
		var managers = Go("Managers");
		// The same AudioSource on Managers is the bought sound, which the purchase tests read.
		managers.AddComponent<SoundManager>().boughtSound = managers.AddComponent<AudioSource>();
		var screen = Go("FadeScreen", managers).AddComponent<Image>();
		// The screen starts fully transparent. FadeManager raises its alpha to 1 before a scene
		// change.
		screen.color = new Color(0f, 0f, 0f, 0f);
		managers.AddComponent<FadeManager>().screen = screen;
		return managers;
	}

	static void RichArea () {
		// HeliCamera restores these values after its custom fog, as SwitchHelicopterCameraFog
		// checks.
		RenderSettings.fogMode = FogMode.Exponential;
		RenderSettings.fogColor = new Color(0.6f, 0.7f, 0.8f);
		RenderSettings.fogDensity = 0.01f;
		Managers().AddComponent<PlayerManager>();

		var car = Go("Car");
		// The trigger reacts to this tag only. The tests expect a helicopter entering to load
		// nothing.
		car.tag = "Car";
		car.AddComponent<Collider>();
		car.AddComponent<Rigidbody>();
		car.AddComponent<CarCameras>();

		var entrance = Go("GarageEntrance", null, 60f);
		var load = entrance.AddComponent<LoadScene>();
		load.sceneToLoad = "Garage";
		var trigger = entrance.AddComponent<GenericTriggerEvent>();
		trigger.OnTrigger = new UnityEvent();
		trigger.OnTrigger.AddListener(load.LoadNewScene);

		var rig = Go("CameraRig", null, 0f, 5f, -10f).AddComponent<MaintainDistance>();
		rig.parentTransform = car.transform;
		rig.distanceThreshold = 15f;

		var explosionSound = Go("ExplosionSound");
		// An asset is outside the scene. It and its children are never activeInHierarchy until
		// they are instantiated.
		explosionSound.asset = true;
		explosionSound.AddComponent<AudioSource>();
		var heli = Helicopter("Helicopter", 0f, explosionSound);
		// The second helicopter shares the explosion prefab but gets no weapons.
		Helicopter("Helicopter2", 5f, explosionSound);

		var weapons = heli.AddComponent<HeliWeapons>();
		weapons.tankFire = heli.AddComponent<AudioSource>();
		weapons.rocketPrefab = Rocket("Rocket", null);
		weapons.rocketPrefab.asset = true;
		weapons.spawnPos = new Transform[2];
		weapons.fireDirection = new Transform[2];
		weapons.rocketSpawn = new GameObject[2];
		weapons.rocketFlash = new ParticleSystem[2];
		for(int i = 0; i < 2; i++) {
			// x = 2i - 1 puts the spawns at -1 and 1 beside the helicopter. For example,
			// RocketSpawn0 is at (-1, 20, 1) for Helicopter at (0, 20, 0).
			var spawn = Go("RocketSpawn" + i, heli, 2f * i - 1f, 0f, 1f);
			weapons.spawnPos[i] = spawn.transform;
			weapons.fireDirection[i] = Go("FireDirection" + i, heli, 2f * i - 1f, 0f, 100f).transform;
			weapons.rocketSpawn[i] = Rocket("Rocket" + i, spawn);
			weapons.rocketFlash[i] = Go("Flash" + i, spawn).AddComponent<ParticleSystem>();
		}

		var cam = Go("HeliCamera", heli, 0f, 2f, -8f);
		// The custom fog ends at this far plane, 600.
		cam.AddComponent<Camera>().farClipPlane = 600f;
		var heliCamera = cam.AddComponent<HeliCamera>();
		heliCamera.fogColor = new Color(0.3f, 0.3f, 0.3f);
		heliCamera.disableOverlay = true;
		heliCamera.overlay = Go("Overlay", cam);
		// The overlay stays hidden until SetCustomFog shows it.
		heliCamera.overlay.SetActive(false);

		var map = Go("Map");
		var mapCamera = Go("Camera", map);
		mapCamera.AddComponent<Camera>();
		// Pitched 90 degrees to look straight down on the map.
		mapCamera.transform.eulerAngles = new Vector3(90f, 0f, 0f);
		var minimap = map.AddComponent<Map>();
		minimap.target = car.transform;
		minimap.icons = new List<MapIcon> { Icon("HeliIcon", map, heli), Icon("LandmarkIcon", map, Go("Landmark", null, 1000f, 0f, 400f)) };
		var mapPanel = Go("MapPanel");
		mapPanel.AddComponent<MapZoom>().MyRect = mapPanel.AddComponent<RectTransform>();
		var side = Go("SidePanel").AddComponent<MapSideWindow>();
		side.myParent = side.gameObject.AddComponent<RectTransform>();
		side.min = -200f;
		side.moveSpeed = 400f;

		var replace = Go("GroupReplace").AddComponent<GroupReplace>();
		replace.replaceTagOld = "OldTree";
		replace.replaceTagOldBase = "OldTreeBase";
		replace.replacePrefabNew = Go("NewTree");
		replace.replacePrefabNew.asset = true;
		for(int i = 0; i < 2; i++) {
			// Each tree and its base stand at the same spot, one pair at x = 100 and one at x =
			// 110.
			Go("OldTree" + i, null, 100f + 10f * i).tag = "OldTree";
			Go("OldTreeBase" + i, null, 100f + 10f * i).tag = "OldTreeBase";
		}
	}

	static GameObject Helicopter (string name, float x, GameObject explosionSound) {
		var heli = Go(name, null, x, 20f);
		heli.AddComponent<Collider>();
		heli.AddComponent<Rigidbody>();
		var health = heli.AddComponent<HelicopterHealth>();
		health.parent = heli;
		health.smokeFX = Go("Smoke", heli).AddComponent<ParticleSystem>();
		health.ExplosionSoundPrefab = explosionSound;
		health.burnedBody = Go("BurnedBody", heli);
		health.burnedBody.AddComponent<Rigidbody>();
		health.burnedBody.SetActive(false);
		return heli;
	}

	static GameObject Rocket (string name, GameObject spawn) {
		var rocket = Go(name, spawn);
		// A disabled collider is left out of Physics.OverlapSphere, so rockets waiting at their
		// spawns are not found by it.
		rocket.AddComponent<Collider>().enabled = false;
		rocket.AddComponent<Rigidbody>().isKinematic = true;
		rocket.AddComponent<AudioSource>();
		rocket.AddComponent<Projectile>().afterBurner = Go("AfterBurner", rocket);
		rocket.GetComponent<Projectile>().afterBurner.SetActive(false);
		return rocket;
	}

	static MapIcon Icon (string name, GameObject map, GameObject target) {
		var icon = Go(name, map).AddComponent<MapIcon>();
		icon.target = target.transform;
		return icon;
	}

	static void Garage () {
		RenderSettings.fogMode = FogMode.Linear;
		var managers = Managers();
		managers.AddComponent<GarageManager>();
		managers.AddComponent<AnalyticsHandler>();

		var panel = Go("WeaponPanel").AddComponent<GarageWeaponPanel>();
		panel.weaponCanvas = Go("WeaponCanvas");
		panel.weaponParent = Go("WeaponParent");
		// All weapon arrays share one index: 0 is Minigun, 1 is Rockets, 2 is Laser.
		panel.weaponNames = new string[] { "Minigun", "Rockets", "Laser" };
		// Each Vector3 holds the three stat bar fill amounts, for example Laser (1, 0.6, 0.9).
		panel.weaponStats = new Vector3[] { new Vector3(0.3f, 0.9f, 0.5f), new Vector3(0.8f, 0.3f, 0.6f), new Vector3(1f, 0.6f, 0.9f) };
		// Each price is (cash, gold). Rockets cost 1000 cash or 10 gold, Laser costs 5000 or 50,
		// and the Minigun costs nothing.
		panel.weaponPrices = new Vector2[] { new Vector2(0f, 0f), new Vector2(1000f, 10f), new Vector2(5000f, 50f) };
		panel.weaponLocked = new bool[] { false, false, true };
		// No weapon is owned here. Ownership is read from saved prefs such as ownedWeapons1.
		panel.ownedWeapons = new bool[3];
		panel.weapons = new GameObject[3];
		panel.weaponButtons = new GameObject[3];
		panel.weaponStatBar = new Image[3];
		for(int i = 0; i < 3; i++) {
			panel.weapons[i] = Go(panel.weaponNames[i], panel.weaponParent);
			panel.weaponButtons[i] = Go("WeaponButton" + i, panel.weaponCanvas);
			foreach(string marker in new string[] { "PurchasedWeapon", "LockedWeapon", "SelectedWeapon" }) {
				Go(marker, panel.weaponButtons[i]);
			}
			panel.weaponStatBar[i] = Go("StatBar" + i, panel.weaponCanvas).AddComponent<Image>();
		}
		Go("WeaponNameText", panel.weaponCanvas).AddComponent<Text>();
		// Both buy buttons have a child named "Price". Finding by that name gets the cash one,
		// because it is made first.
		Go("Price", Go("ButtonPurchaseWeapon", panel.weaponCanvas)).AddComponent<Text>();
		Go("Price", Go("ButtonPurchaseWeaponGold", panel.weaponCanvas)).AddComponent<Text>();
		Go("TextWeaponLocked", panel.weaponCanvas);
		panel.weaponScrollSelect = Go("WeaponScroll", panel.weaponCanvas).AddComponent<ScrollRect>();

		// No sceneToLoad is set here. The tests expect it to fall back to the saved previous
		// scene, or else to Rich_Area.
		Go("BackButton").AddComponent<LoadScene>();
	}
}
