/*
 * Runs the weapon list: selecting a weapon by name shows its model and either a buy button with
 * its price or a select button. Purchases are paid in gold or diamonds according to the weapon's
 * price type, and selection goes through WeaponsManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WeaponListController : MonoBehaviour {
	
	public Button BuyBtn, SelectBtn;
	public WeaponsScreenController WeaponScrnCtrl;
	private WeaponsManager WeaponsMngr;
	private Weapon selected = null;
	private CoinManager CoinMngr;
	private DiamondManager DiamondMngr;
	 
	public GameObject StorePopup;

	public GameObject FreeCoins;
	
	void Start () {
		WeaponsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<WeaponsManager>();
		CoinMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<CoinManager>();
		DiamondMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<DiamondManager>();
	}
	
	void Update () {
	
		
	
	}
	
	public void WeaponSelected(string name){
		
		// An unknown name leaves selected null and hides both buttons.
		selected = WeaponsMngr.GetWeaponWithName(name);
		
		if (selected != null){
			
			WeaponScrnCtrl.UpdateWeaponObj(name);
			
			if (selected.Purchased){
				BuyBtn.gameObject.SetActive(false);
				// Owned weapons offer Select only when they are not already the selected weapon.
				SelectBtn.gameObject.SetActive(selected.Name != WeaponsMngr.SelectedWeapon.Name);
				return;
			}else if (!selected.Purchased){
				BuyBtn.transform.Find("Text").GetComponent<Text>().text = selected.Price.ToString();
				BuyBtn.gameObject.SetActive(true);
				SelectBtn.gameObject.SetActive(false);
			}
			
		}else{
			BuyBtn.gameObject.SetActive(false);
			SelectBtn.gameObject.SetActive(false);
		}
		
	}
	
	public void BuySelectedWeapon(){
		
		// Buying needs enough of the currency named by PriceType; the price is then deducted from
		// that currency alone.
		if ((selected.PriceType == Enums.CoinType.Gold && CoinMngr.Coin >= selected.Price) ||
		    (selected.PriceType == Enums.CoinType.Diamond && DiamondMngr.Diamond >= selected.Price)){
			
			if (selected.PriceType == Enums.CoinType.Gold){
				CoinMngr.Coin -= selected.Price;	
			}else{
				DiamondMngr.Diamond -= selected.Price;	
			}
			
			WeaponsMngr.WeaponPurchased(selected.Name);
			// After buying, Select stays hidden until the weapon is chosen again in the list.
			BuyBtn.gameObject.SetActive(false);
		}
		else
		{
			print("NoCoins===>>>");
			FreeCoins.SetActive(true);
			
		}
			
	}
	public void ChangeWeapon(){
		// Needs a prior WeaponSelected call with a valid name.
		WeaponsMngr.SelectWeapon(selected.Name);
		SelectBtn.gameObject.SetActive(false);
	}
}
