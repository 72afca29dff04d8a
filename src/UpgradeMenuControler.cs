/*
 * Runs the weapon upgrade menu for the selected weapon: each part button shows the next upgrade
 * level's stats and price, and the buy button spends coins on it. Button states are recomputed
 * every frame, so they follow level and coin changes made anywhere. When coins run short a
 * free-coins popup opens, whose handlers add coins or request an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UpgradeMenuControler : MonoBehaviour {
	
	public Button MuzzleBtn, AmmoBtn, GripBtn, ScopeBtn, BodyBtn, ClipBtn, BuyBtn;
	public WeaponStatHudController StatController;
	public WeaponsScreenController WeaponScreenController;
	private WeaponsManager WeaponMngr;
	private WeaponUpgrade SelectedUpgrade = null;
	private CoinManager CoinMngr;
	public GameObject StorePopup;
	
	public GameObject FreeCoins;

	void Start () {
		
		WeaponMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<WeaponsManager>();
		CoinMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<CoinManager>();	
		
		CheckAvailableUpdates();
	}
	
	void Update () {
		CheckAvailableUpdates();
	}
	
	public void ShowUpgradeInfo(int type){
		
		// Upgrades are keyed by part and then by level, so a part at level 2 shows the level 3
		// entry.
		SelectedUpgrade = WeaponMngr.SelectedWeapon.WeaponUpgrades[(Enums.Upgrade)type][WeaponMngr.SelectedWeapon.UpgradeLevels[(Enums.Upgrade)type]+1];

		StatController.ShowUpgradeInfo(SelectedUpgrade);
		
		// BuyBtn is first shown here, so SelectedUpgrade is set before BuyUpgrade can run.
		BuyBtn.transform.Find("Text").GetComponent<Text>().text = SelectedUpgrade.Price.ToString();
		BuyBtn.gameObject.SetActive(true);
		
		WeaponScreenController.SetCameraTarget((Enums.Upgrade)type);
		
	}
	
	public void BuyUpgrade(){
		
		if (CoinMngr.Coin >= SelectedUpgrade.Price){
			CoinMngr.Coin -= SelectedUpgrade.Price;
			// Coins are taken before WeaponsManager records the upgrade; stats and buttons are
			// then refreshed.
			WeaponMngr.UpgradePurchased(SelectedUpgrade);
			StatController.ResetWeaponData();
			CheckAvailableUpdates();
			BuyBtn.gameObject.SetActive(false);
		}
		else
		{
			print("NoCoins===>>>");
			FreeCoins.SetActive(true);
		}
		
			
	}

	public void CoinAdd(int value)
	{
		CoinMngr.Coin += value;
		FreeCoins.SetActive(false);
	}

	public void CoinAddByVedio()
	{
		// This only requests the ad; no coins are added in this method.
		SDKManager.GetInstance().AdShowRequest_Unity(3, 4, "");
		FreeCoins.SetActive(false);
	}
	public void CoinAddCancel()
	{
		FreeCoins.SetActive(false);
	}

	public void CheckAvailableUpdates(){
		// A part's button is enabled only if an upgrade exists for the level after the current
		// one.
		MuzzleBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades[Enums.Upgrade.Muzzle].ContainsKey(WeaponMngr.SelectedWeapon.UpgradeLevels[Enums.Upgrade.Muzzle]+1);
		AmmoBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades[Enums.Upgrade.Ammo].ContainsKey(WeaponMngr.SelectedWeapon.UpgradeLevels[Enums.Upgrade.Ammo]+1);
		GripBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades[Enums.Upgrade.Grip].ContainsKey(WeaponMngr.SelectedWeapon.UpgradeLevels[Enums.Upgrade.Grip]+1);
		ScopeBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades[Enums.Upgrade.Scope].ContainsKey(WeaponMngr.SelectedWeapon.UpgradeLevels[Enums.Upgrade.Scope]+1);
		BodyBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades[Enums.Upgrade.Body].ContainsKey(WeaponMngr.SelectedWeapon.UpgradeLevels[Enums.Upgrade.Body]+1);
		ClipBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades[Enums.Upgrade.Clip].ContainsKey(WeaponMngr.SelectedWeapon.UpgradeLevels[Enums.Upgrade.Clip]+1);
	}
	
}
