/*
 * Tests that drive the game through Host: each test wipes the saved preferences, loads a scene,
 * sends text events in order and then reads the result back from Engine.objects, components,
 * PlayerPrefs and RenderSettings. The helpers defined here are also used by the other part of this
 * partial class. They cover browsing and buying weapons in the Garage, fading between scenes with
 * the last scene saved, the car-only entrance trigger, group replacement and the helicopter camera
 * fog.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of shared/jobs.md, driven through the host's scenes and typed events, then the rules they rest on.</summary>
public partial class JobTests {

	/// <summary>
	/// Every key is cleared before the "key=value" pairs are written with SetString, so each test
	/// starts from exactly the save it names. Host.Load comes last so the scene sees those values
	/// while loading; a pair without '=' throws on the index.
	/// </summary>
	static void Load (string scene, params string[] save) {
		PlayerPrefs.DeleteAll();
		foreach(var pair in save) PlayerPrefs.SetString(pair.Split('=')[0], pair.Split('=')[1]);
		Host.Load(scene);
	}

	/// <summary>
	/// Events are sent one by one in the order given, so a selection must be listed before the
	/// purchase that acts on it.
	/// </summary>
	static void Do (params string[] events) {
		foreach(var e in events) Host.Do(e);
	}

	/// <summary>
	/// Returns the first object with that name, or null; Get then throws on a missing object, which
	/// is why names shared by several objects, such as Price, are read with Where instead.
	/// </summary>
	static GameObject Go (string name) => Engine.objects.FirstOrDefault(o => o.name == name);
	static T Get<T> (string name) => Go(name).GetComponent<T>();
	/// <summary>
	/// Looks only at the direct children of "WeaponButton" plus the index, so Marker(1,
	/// "PurchasedWeapon") reads that child of WeaponButton1; First throws if no child has that
	/// name.
	/// </summary>
	static bool Marker (int button, string marker) => Go("WeaponButton" + button).transform.Cast<Transform>().First(t => t.name == marker).gameObject.activeSelf;

	[Fact]
	public void BrowseWeaponShop () {
		// Owning weapon 1 also removes the lock marker from weapon 2, whereas the next test's
		// empty save leaves weapon 2 locked.
		Load("Garage", "ownedWeapons1=1");
		Assert.True(Marker(1, "PurchasedWeapon"));
		Assert.False(Marker(2, "LockedWeapon"));
		// Laser is turned first so the test can show that selecting a weapon resets its rotation
		// to zero.
		Do("set Laser eulerAngles 0,45,0", "WeaponPanel OnSelect 2");
		Assert.Equal(new[] { false, false, true }, Get<GarageWeaponPanel>("WeaponPanel").weapons.Select(w => w.activeSelf));
		Assert.Equal(Vector3.zero, Go("Laser").transform.eulerAngles);
		Assert.Equal("Laser", Get<Text>("WeaponNameText").text);
		Assert.Equal(new[] { 1f, 0.6f, 0.9f }, Enumerable.Range(0, 3).Select(i => Get<Image>("StatBar" + i).fillAmount));
		Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => Marker(i, "SelectedWeapon")));
		// The two texts come back in Engine.objects order, because every one of them is named
		// Price.
		Assert.Equal(new[] { "5000", "50" }, Engine.objects.Where(o => o.name == "Price").Select(o => o.GetComponent<Text>().text));
		Assert.True(Go("ButtonPurchaseWeaponGold").activeSelf);
		Do("WeaponPanel OnSelect 1");
		// Weapon 1 is already owned, so selecting it hides both purchase buttons and the locked
		// text.
		Assert.False(Go("ButtonPurchaseWeapon").activeSelf || Go("ButtonPurchaseWeaponGold").activeSelf || Go("TextWeaponLocked").activeSelf);
	}

	[Fact]
	public void LockedWeaponShowsLockedTextAndNoPrice () {
		Load("Garage");
		Assert.True(Marker(2, "LockedWeapon"));
		Do("WeaponPanel OnSelect 2");
		Assert.True(Go("TextWeaponLocked").activeSelf);
		Assert.False(Go("ButtonPurchaseWeapon").activeSelf || Go("ButtonPurchaseWeaponGold").activeSelf);
	}

	[Fact]
	public void BuyWeaponWithCashAndGold () {
		Load("Garage", "Cash=1500", "Gold=60");
		// Console output is captured so the purchase message can be found in it.
		var log = new StringWriter();
		Console.SetOut(log);
		Do("WeaponPanel OnSelect 1", "WeaponPanel SetPurchasedWeapons true");
		// Cash falls from 1500 to 500, so buying weapon 1 takes 1000.
		Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
		Assert.True(Get<AudioSource>("Managers").isPlaying);
		Assert.Contains("Item Purchased Cash", log.ToString());
		Assert.True(Marker(1, "PurchasedWeapon"));
		// Buying weapon 1 unlocks weapon 2 and hides the cash button straight away, without a
		// reload.
		Assert.False(Marker(2, "LockedWeapon") || Go("ButtonPurchaseWeapon").activeSelf);
		Do("WeaponPanel OnSelect 2", "WeaponPanel SetPurchasedWeaponsGold");
		Assert.Equal(10, PlayerPrefs.GetInt("Gold"));
		Assert.True(Marker(2, "PurchasedWeapon"));
		// Host.Load is called directly rather than Load, so the saved purchases survive and the
		// reloaded panel reports all three weapons as owned.
		Host.Load("Garage");
		Assert.Equal(new[] { true, true, true }, Get<GarageWeaponPanel>("WeaponPanel").ownedWeapons);
	}

	[Fact]
	public void PurchaseRefusedWhenBalanceIsShort () {
		// Cash sits one below the 1000 that weapon 1 took in the previous test, and gold is below
		// the 50 that weapon 2 took.
		Load("Garage", "Cash=999", "Gold=9");
		Do("WeaponPanel OnSelect 1", "WeaponPanel SetPurchasedWeapons true", "WeaponPanel SetPurchasedWeaponsGold");
		Assert.Equal(999, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(9, PlayerPrefs.GetInt("Gold"));
		// A refused purchase writes no owned key, shows no marker and plays no sound.
		Assert.False(PlayerPrefs.HasKey("ownedWeapons1") || Marker(1, "PurchasedWeapon") || Get<AudioSource>("Managers").isPlaying);
		Assert.True(Go("ButtonPurchaseWeapon").activeSelf);
	}

	[Fact]
	public void ScrollCloseAndReopenShop () {
		Load("Garage");
		// A scroll velocity of 1000 gives a horizontal position of -0.01 and a velocity of (1000,
		// 0).
		Do("WeaponPanel OnSelect 1", "WeaponPanel SetScrollVelocity 1000");
		var scroll = Get<ScrollRect>("WeaponScroll");
		Assert.Equal(-0.01f, scroll.horizontalNormalizedPosition, 5);
		Assert.Equal(new Vector2(1000f, 0f), scroll.velocity);
		// Deactivating the panel resets the selection to Minigun, returns the scroll to 0 and
		// hides WeaponParent; activating it again shows WeaponParent.
		Do("WeaponPanel SetActive false");
		Assert.Equal("Minigun", Get<Text>("WeaponNameText").text);
		Assert.Equal(0f, scroll.horizontalNormalizedPosition);
		Assert.False(Go("WeaponParent").activeSelf);
		Do("WeaponPanel SetActive true");
		Assert.True(Go("WeaponParent").activeSelf);
		// While WeaponCanvas is inactive, setting a velocity does not move the scroll away from 0.
		Do("WeaponCanvas SetActive false", "WeaponPanel SetScrollVelocity 500");
		Assert.Equal(0f, scroll.horizontalNormalizedPosition);
	}

	[Fact]
	public void ChangeSceneAndComeBackFromGarage () {
		Load("Rich_Area");
		// After 10 frames the fade is partway, with alpha between 0.1 and 0.9; 30 more frames
		// finish the load, and LastLoadedScene holds the scene that was left.
		Do("GarageEntrance LoadNewScene", "frames 10");
		Assert.InRange(Get<Image>("FadeScreen").color.a, 0.1f, 0.9f);
		Do("frames 30");
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.Equal("Rich_Area", PlayerPrefs.GetString("LastLoadedScene"));
		Do("BackButton LoadNewScene", "frames 40");
		Assert.Equal("Rich_Area", Application.loadedLevelName);
		Assert.Equal("Garage", PlayerPrefs.GetString("LastLoadedScene"));
	}

	[Fact]
	public void LoadSceneFallsBackToSavedLevelThenRichArea () {
		Load("Rich_Area", "LevelToLoad=Garage");
		// With an empty sceneToLoad, LoadNewScene falls back to the saved LevelToLoad.
		Get<LoadScene>("GarageEntrance").sceneToLoad = "";
		Do("GarageEntrance LoadNewScene", "frames 40");
		Assert.Equal("Garage", Application.loadedLevelName);
		// With no saved level either, the back button falls back to Rich_Area and writes it into
		// its own sceneToLoad.
		PlayerPrefs.DeleteAll();
		Do("BackButton LoadNewScene");
		Assert.Equal("Rich_Area", Get<LoadScene>("BackButton").sceneToLoad);
	}

	[Fact]
	public void TriggerFiresForCarOnly () {
		Load("Rich_Area");
		// Only the Car entering the trigger changes the scene; the Helicopter does not.
		Do("GarageEntrance OnTriggerEnter Helicopter", "frames 40");
		Assert.Equal("Rich_Area", Application.loadedLevelName);
		Do("GarageEntrance OnTriggerEnter Car", "frames 40");
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void GroupReplaceRunsOnePass () {
		Load("Rich_Area");
		// Neither the first call with no flags nor replaceAll on its own replaces anything;
		// replaceAllConfirm is needed as well.
		Do("GroupReplace OnDrawGizmos", "set GroupReplace replaceAll true", "GroupReplace OnDrawGizmos");
		Assert.True(Go("OldTree0").activeSelf);
		// A second call with both flags still leaves exactly two clones, because the first pass
		// clears both flags.
		Do("set GroupReplace replaceAllConfirm true", "GroupReplace OnDrawGizmos", "GroupReplace OnDrawGizmos");
		var copies = Engine.objects.Where(o => o.name == "NewTree(Clone)").ToArray();
		Assert.Equal(2, copies.Length);
		Assert.All(copies, c => Assert.Equal(90f, c.transform.eulerAngles.x, 3));
		Assert.False(Go("OldTree0").activeSelf || Go("OldTree1").activeSelf);
		// OldTreeBase0 ends with its forward direction within 0.001 of an identity rotation.
		Assert.InRange(Vector3.Distance(Quaternion.Euler(Vector3.zero) * Vector3.forward, Go("OldTreeBase0").transform.rotation * Vector3.forward), 0f, 0.001f);
		Assert.False(Get<GroupReplace>("GroupReplace").replaceAll || Get<GroupReplace>("GroupReplace").replaceAllConfirm);
	}

	[Fact]
	public void SwitchHelicopterCameraFog () {
		Load("Rich_Area");
		// SetCustomFog sets linear fog from 0 to 600 in grey and shows the overlay.
		Do("HeliCamera SetCustomFog");
		Assert.Equal((FogMode.Linear, 0f, 600f), (RenderSettings.fogMode, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance));
		Assert.Equal(new Color(0.3f, 0.3f, 0.3f), RenderSettings.fogColor);
		Assert.True(Go("Overlay").activeSelf);
		// The density is changed first to show that RestoreFogSettings writes back its saved 0.01
		// instead of keeping the current value.
		RenderSettings.fogDensity = 0.5f;
		Do("HeliCamera RestoreFogSettings");
		Assert.Equal((FogMode.Exponential, 0.01f), (RenderSettings.fogMode, RenderSettings.fogDensity));
		Assert.False(Go("Overlay").activeSelf);
		// Start records whatever fog is current at that moment, so after a custom fog,
		// RestoreFogSettings returns to linear fog from 20 to 300.
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogStartDistance = 20f;
		RenderSettings.fogEndDistance = 300f;
		Do("HeliCamera Start", "HeliCamera SetCustomFog", "HeliCamera RestoreFogSettings");
		Assert.Equal((FogMode.Linear, 20f, 300f), (RenderSettings.fogMode, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance));
	}
}
