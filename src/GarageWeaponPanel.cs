/*
 * Runs the garage weapon shop. Start loads which weapons are owned from PlayerPrefsHelper under
 * keys "ownedWeapons" plus the index, and always marks weapon 0 as owned. It unlocks the weapon
 * after each owned one and sets the PurchasedWeapon and LockedWeapon markers on each button.
 * OnSelect shows one weapon model with its stats and its price, owned or locked state. The cash
 * and gold purchase methods spend through GarageManager, save ownership, unlock the next index and
 * refresh the markers. The weapon arrays are indexed in parallel, so an index used in one is used
 * in all the others.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GarageWeaponPanel : MonoBehaviour {

	public GameObject weaponParent;

	public GameObject weaponCanvas;
	public GameObject[] weapons;
    /// <summary>
    /// True means the weapon cannot be bought yet. Owning weapon i clears the flag for i+1. Nothing
    /// here sets a flag back to true.
    /// </summary>
    public bool[] weaponLocked;
    public GameObject[] weaponButtons;

	public string[] weaponNames;
	/// <summary>
	/// The x, y and z values become the fill amounts of weaponStatBar 0, 1 and 2, which
	/// Image.fillAmount takes in the range 0 to 1.
	/// </summary>
	public Vector3[]  weaponStats;
	public Image[] weaponStatBar;
    public bool[] ownedWeapons;
	private Text weaponNameText;
    /// <summary>
    /// x is the cash price and y is the gold price. Both are cast to int when spent, so 149.9
    /// charges 149.
    /// </summary>
    public Vector2[] weaponPrices;
    private int currentWeapon;
    private GameObject weaponPurchaseButton;
    private GameObject weaponPurchaseButtonGold;
    private GameObject weaponLockedText;

    public ScrollRect weaponScrollSelect;

	void Start () {
        // This is written on every Start, so weapon 0 is always owned and weapon 1 always ends up
        // unlocked by the loop below.
        PlayerPrefsHelper.SetBool("ownedWeapons0", true);
		weaponNameText = GameObject.Find("WeaponNameText").GetComponent<Text>();        
        weaponPurchaseButton = GameObject.Find("ButtonPurchaseWeapon");
        weaponPurchaseButtonGold = GameObject.Find("ButtonPurchaseWeaponGold");
        weaponLockedText = GameObject.Find("TextWeaponLocked");
        weaponCanvas.SetActive(true);
        currentWeapon = 0;
        // Each owned weapon unlocks the next one. For ownedWeapons {true, true, false, false},
        // indices 1 and 2 unlock and index 3 keeps its inspector value.
        for(int i=0; i<ownedWeapons.Length; i++) {
            ownedWeapons[i] = PlayerPrefsHelper.GetBool("ownedWeapons" + i, false);
            if(i < (ownedWeapons.Length - 1)){
                if(ownedWeapons[i] && weaponLocked[i+1]) {
                    weaponLocked[i+1] = false;
                }
            }
        }

        // LockedWeapon markers are only hidden here. Showing them is left to OnSelect, which sets
        // every marker from weaponLocked.
        for(int i=0; i<ownedWeapons.Length; i++) {
            foreach (Transform child in weaponButtons[i].transform) {
                if (child.name == "PurchasedWeapon") {
                    if(ownedWeapons[i]){
                        child.gameObject.SetActive(true);
                    }
                    else{
                        child.gameObject.SetActive(false);
                    }
                }
                if (child.name == "LockedWeapon" && weaponLocked[i] == false) {
                    child.gameObject.SetActive(false);
                }
            }
        }
		// Runs after the Find calls above because OnSelect uses weaponLockedText and the purchase
		// buttons.
		OnSelect(currentWeapon);
	}

    void OnEnable(){
        weaponParent.SetActive(true);
    }

    /// <summary>
    /// Puts the selection back on weapon 0 and scrolls to the start, so the panel reopens there.
    /// The null check skips all of this once weaponParent is destroyed.
    /// </summary>
    void OnDisable() {
        if(weaponParent != null) {
            currentWeapon = 0;
            OnSelect(currentWeapon);
            weaponScrollSelect.horizontalNormalizedPosition = 0;
            weaponParent.SetActive(false);
        }
    }

	/// <summary>
	/// weapon must be a valid index into every weapon array. All models and SelectedWeapon markers
	/// are turned off first, then only the chosen weapon's model and marker are turned on.
	/// currentWeapon is updated so the purchase methods act on this weapon.
	/// </summary>
	public void OnSelect(int weapon) {
        weaponLockedText.SetActive(false);
		// Bar 0 takes stats.x, bar 1 takes stats.y and bar 2 takes stats.z.
		for (int i = 0; i < 3; i++) {
			switch(i) { 
				case 0:
				weaponStatBar[i].fillAmount = weaponStats[weapon].x;
				break;
				
				case 1:
				weaponStatBar[i].fillAmount = weaponStats[weapon].y;
				break;
				
				case 2:
				weaponStatBar[i].fillAmount = weaponStats[weapon].z;
				break;
				}
		}

        for(int i=0; i<weapons.Length; i++) {
            weapons[i].SetActive(false);

            foreach (Transform child in weaponButtons[i].transform) {
                if (child.name == "SelectedWeapon") {
                    child.gameObject.SetActive(false);
                }
                if (child.name == "LockedWeapon") {
                    child.gameObject.SetActive(weaponLocked[i]);
                }
            }

			if(i == weapon) {
                currentWeapon = i;
				weapons[i].SetActive(true);
				weapons[i].transform.localEulerAngles = Vector3.zero;
				weaponNameText.text = weaponNames[weapon];

                // There are three outcomes. An owned weapon hides both buy buttons. A locked
                // weapon shows the locked text instead. Otherwise both buttons are shown and every
                // Text child gets the matching price.
                if (ownedWeapons[i]) {
                    weaponPurchaseButton.SetActive(false);
                    weaponPurchaseButtonGold.SetActive(false);
                }
                else {
                    if (weaponLocked[i]) {
                        weaponLockedText.SetActive(true);
                        weaponPurchaseButton.SetActive(false);
                        weaponPurchaseButtonGold.SetActive(false);
                    }
                    else {
                        weaponPurchaseButton.SetActive(true);
                        weaponPurchaseButtonGold.SetActive(true);
                        foreach (Transform child in weaponPurchaseButton.transform) {
                            if (child.GetComponent<Text>()) {
                                child.GetComponent<Text>().text = weaponPrices[weapon].x.ToString();
                            }
                        }
                        foreach (Transform child in weaponPurchaseButtonGold.transform) {
                            if (child.GetComponent<Text>()) {
                                child.GetComponent<Text>().text = weaponPrices[weapon].y.ToString();
                            }
                        }
                    }
                }
                foreach (Transform child in weaponButtons[i].transform) {
                    if (child.name == "SelectedWeapon") {
                        child.gameObject.SetActive(true);
                    }
                }
			}
		}
	}

    /// <summary>
    /// With false it only refreshes the markers. With true it charges the cash price, and if
    /// SpendMoney refuses, nothing changes apart from that refresh.
    /// </summary>
    public void SetPurchasedWeapons(bool purchaseWeapon=false) {

        if(purchaseWeapon) {
            if(GarageManager.instance.SpendMoney((int)weaponPrices[currentWeapon].x)) {
                SoundManager.instance.PlayBoughtSound();
                ownedWeapons[currentWeapon] = true;
                PlayerPrefsHelper.SetBool("ownedWeapons" + currentWeapon, true);
                // The bounds check means buying the last weapon unlocks nothing further.
                if((currentWeapon+1) < weapons.Length) {
                    weaponLocked[currentWeapon + 1] = false;
                }
                weaponPurchaseButton.SetActive(false);
                weaponPurchaseButtonGold.SetActive(false);

                // Analytics
                AnalyticsHandler.instance.LogEvent("Item Purchased Cash",
                    "Weapon: " + weaponNames[currentWeapon] + ", $" + (int)weaponPrices[currentWeapon].x);
            }
        }

        for(int i=0; i<weapons.Length; i++) {
           foreach (Transform child in weaponButtons[i].transform) {
                if (child.name == "PurchasedWeapon") {
                    child.gameObject.SetActive(ownedWeapons[i]);
                }
                if (child.name == "LockedWeapon") {
                    child.gameObject.SetActive(weaponLocked[i]);
                }
            }
        }
    }

    /// <summary>
    /// Gold version of the purchase. The markers are refreshed only when SpendGold succeeds.
    /// </summary>
    public void SetPurchasedWeaponsGold() {
        if(GarageManager.instance.SpendGold((int)weaponPrices[currentWeapon].y)) {
            SoundManager.instance.PlayBoughtSound();
            ownedWeapons[currentWeapon] = true;
            PlayerPrefsHelper.SetBool("ownedWeapons" + currentWeapon, true);
            if ((currentWeapon + 1) < weapons.Length) {
                weaponLocked[currentWeapon + 1] = false;
            }
            weaponPurchaseButton.SetActive(false);
            weaponPurchaseButtonGold.SetActive(false);

            // Analytics
            AnalyticsHandler.instance.LogEvent("Item Purchased Gold",
                "Weapon: " + weaponNames[currentWeapon] + ", " +
                (int)weaponPrices[currentWeapon].y + " Gold");

                for (int i=0; i<weapons.Length; i++) {
                        foreach (Transform child in weaponButtons[i].transform) {
                            if (child.name == "PurchasedWeapon") {
                                child.gameObject.SetActive(ownedWeapons[i]);
                            }
                            if (child.name == "LockedWeapon") {
                                child.gameObject.SetActive(weaponLocked[i]);
                            }
                        }
                }
        }
    }

    /// <summary>
    /// Only acts while the canvas is active. It stops current motion, nudges the position opposite
    /// to the velocity (velocity 500 moves it by -0.005), then sets the velocity so the ScrollRect
    /// keeps moving with inertia.
    /// </summary>
    public void SetScrollVelocity(float velocity) {

        if(weaponCanvas.activeSelf) {
            weaponScrollSelect.StopMovement();
            weaponScrollSelect.horizontalNormalizedPosition += velocity*-0.00001f;
            weaponScrollSelect.velocity = new Vector3(velocity, 0f);
        }
    }
}

/// <summary>
/// Wraps one Material array. The Serializable attribute lets Unity serialize it as an inspector
/// field.
/// </summary>
[System.Serializable]
public class MaterialArray2D
{
	public Material[] materialArray;
}
