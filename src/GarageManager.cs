using UnityEngine;

/// <summary>
/// Spends the saved cash and gold balances. A purchase that the balance can't cover changes nothing.
/// </summary>
public class GarageManager : MonoBehaviour {

	public static GarageManager instance;

	void Awake () {
		instance = this;
	}

	public bool SpendMoney(int amount) {
		return Spend("Cash", amount);
	}

	public bool SpendGold(int amount) {
		return Spend("Gold", amount);
	}

	bool Spend(string balanceKey, int amount) {
		int balance = PlayerPrefs.GetInt(balanceKey, 0);
		if(balance < amount) {
			return false;
		}
		PlayerPrefs.SetInt(balanceKey, balance - amount);
		return true;
	}
}
