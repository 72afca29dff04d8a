/*
 * Drives the mission selection screen, showing the active city, mission group and mission held by
 * LevelsManager and sending the player into play. Button handlers forward to LevelsManager, which
 * raises CityChanged, MissionGroupChanged and MissionChanged; the subscribed Update* methods then
 * copy the new values into fields and refresh the UI. Start fills city, group and mission in that
 * order and OnDestroy unsubscribes. Each city change loads a new map prefab beside the previous
 * one, and Update slides it into view and destroys the older maps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class MissionScreenController : MonoBehaviour {
	
	public Button CityBack,CityNext,LevelBack,LevelNext,StartBtn, DamageRecommendedBtn;
	public Text CitySelect;
	
	public Text LevelHeader;
	public Text LevelNumberText;
	public Text MissionDescription;
	public Text EnergyConsumeText, RewardCoinText, CompletedText;
	public GameObject MapLayer;

	public GameObject EnergyBuyPopup;
	
	public GameObject DamageAlertPopup;
	
	public GameObject MissionDetail;

	private LevelsManager LevelsMngr;
	
	private City ActiveCity;
	private MissionGroup ActiveMissionGroup;
	private Mission ActiveMission;
	
	/// <summary>
	/// Map instances in left-to-right order; after a slide ends only the newest remains.
	/// </summary>
	private ArrayList Maps = new ArrayList();
	private GameObject LastMap;
	/// <summary>
	/// Set by UpdateCity; Update animates LastMap toward the origin until it is within one unit.
	/// </summary>
	private bool TweenMap = false;
	
	private EnergyManager EnergyMngr;
	
	void Start(){
		LevelsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
		EnergyMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>();
		// The order below matters: UpdateMission reads ActiveMissionGroup and, through
		// UpdateButtons, ActiveCity, so both must be set first.
		LevelsMngr.UpdateSelectedMission();
		UpdateCity(LevelsMngr.ActiveCity);
		UpdateMissionGroup(LevelsMngr.ActiveMissionGroup);
		UpdateMission(LevelsMngr.ActiveMission);
		LevelsMngr.MissionChanged += new LevelsManager.MissionDelegate(UpdateMission);
		LevelsMngr.MissionGroupChanged += new LevelsManager.MissionGroupDelegate(UpdateMissionGroup);
		LevelsMngr.CityChanged += new LevelsManager.CityDelegate(UpdateCity);
	}
	
	public void NextCity(){
		LevelsMngr.NextCity();
	}

	public void DamageRecommendedBtnClicked()
	{
		Instantiate(DamageAlertPopup);
	}

	public void PreviousCity(){
		LevelsMngr.PreviousCity();
	}
	
	public void NextMission(){
		LevelsMngr.NextMission();
	}
	
	public void PreviousMission(){
		LevelsMngr.PreviousMission();
	}
	
	public void ChangeMissionGroup(int id){
		LevelsMngr.ChangeMissionGroup(id);
	}
	
	private void UpdateButtons(){
		// A neighbour city button is enabled only if LevelsManager has a city whose Id is one away
		// from the current one.
		CityNext.interactable = LevelsMngr.GetCityWithId(ActiveCity.Id+1) != null;
		CityBack.interactable = LevelsMngr.GetCityWithId(ActiveCity.Id-1) != null;
		LevelBack.interactable = ActiveMission.Id > 0;
		// Mission Ids are zero-based, so with 5 missions the Next button is off at Id 4 because 5
		// > 5 is false.
		LevelNext.interactable = ActiveMissionGroup.Missions.Count > ActiveMission.Id + 1;
		// The damage alert button appears only when the mission's Health exceeds the selected
		// weapon's Damage.
		DamageRecommendedBtn.gameObject.SetActive(LevelsMngr.ActiveMission.Health > WeaponsManager.Instance.SelectedWeapon.Damage);

	}
	
	private void UpdateCity(City city){
		
		ActiveCity = city;
		if (ActiveCity.Name == "Wanted City")
        {
			CitySelect.text = "欲望之城";
        }
		else
        {
            CitySelect.text = "未知城市";  
        }
		
		// Mission details are hidden while the city with Id 1 is active.
		MissionDetail.SetActive(ActiveCity.Id != 1);
		
		// The prefab is loaded from Resources by the city name, so each city needs a prefab under
		// Maps with exactly that name.
		GameObject NewMap = Instantiate(Resources.Load("Maps/" + ActiveCity.Name) as GameObject);
		NewMap.transform.SetParent(MapLayer.transform);
		// The first map starts at the origin; later ones start 994 units right of the last map, so
		// the new map slides in from the right.
		NewMap.transform.localPosition = Maps.Count == 0 ? Vector3.zero : (Maps[Maps.Count - 1] as GameObject).transform.localPosition + new Vector3(994,0,0);
		NewMap.transform.localScale = Vector3.one;
		Maps.Add(NewMap);
		LastMap = NewMap;
		TweenMap = true;
	}
	
	void Update(){

		// Id 0 short-circuits, so the previous-mission lookup never indexes -1; otherwise Start is
		// enabled only once the mission before is completed.
		StartBtn.interactable = ActiveMission.Id == 0 || ActiveMissionGroup.Missions[ActiveMission.Id-1].Completed;
		
		if (TweenMap){
			if (Vector3.Distance(LastMap.transform.localPosition, Vector3.zero) > 1f){
				// Each frame moves the map a fraction Time.deltaTime*5 of the remaining distance,
				// so it slows as it nears the origin.
				LastMap.transform.localPosition = Vector3.Lerp(LastMap.transform.localPosition, Vector3.zero, Time.deltaTime*5f);
				// Older maps trail 990 units left of their right neighbour, so they are pushed out
				// alongside the new one.
				for (int i = 0; i < Maps.Count-1; i++)
					(Maps[i] as GameObject).transform.localPosition = (Maps[i+1] as GameObject).transform.localPosition-new Vector3(990,0,0);
			}else{
				TweenMap = false;
				LastMap.transform.localPosition = Vector3.zero;
				// Once the slide ends every map except the newest (the last in the list) is
				// destroyed.
				while (Maps.Count > 1) {
					GameObject g = (Maps[0] as GameObject);
					Maps.RemoveAt(0);
					Destroy(g);
				}
			}
		}
	}
	
	private void UpdateMissionGroup(MissionGroup missionGroup){
		ActiveMissionGroup = missionGroup;
	}
	
	private void UpdateMission(Mission mission){
		
		ActiveMission = mission;
		
		LevelHeader.text = ActiveMission.Name;
		MissionDescription.text = ActiveMission.Description;
		// Shown one-based, so Id 2 in a group of 5 reads "3/5".
		LevelNumberText.text = (ActiveMission.Id+1) + "/" + ActiveMissionGroup.Missions.Count;
		EnergyConsumeText.text = ActiveMission.EnergyConsume.ToString();
		// Completed missions show the replay reward, others the first-time reward.
		RewardCoinText.text = ActiveMission.Completed ? ActiveMission.ReplayReward.Coin.ToString() : ActiveMission.FirstReward.Coin.ToString();
		
		CompletedText.gameObject.SetActive(ActiveMission.Completed);
		
		UpdateButtons();

	}

	public void BackClicked()
	{
		SDKManager.GetInstance().AdShowRequest_Unity(2, 2, "");
		SceneManager.LoadScene("WeaponScreen");
	}

	public void StartGame(){
		SDKManager.GetInstance().AdShowRequest_Unity(2, 2, "");
		
		// With no energy a message is shown and the scene is not loaded; energy is only spent
		// through PlayGame when the game actually starts.
		if (EnergyMngr.Energy <= 0)
		{
			FindObjectOfType<ShowMsg>().ShowByTime("体力不足");
			return;
		}
		EnergyMngr.PlayGame();
		
		SceneManager.LoadScene("PlayScene");
	}


	void OnDestroy(){
		// Removal works with new delegate instances because delegates are compared by target and
		// method.
		LevelsMngr.MissionChanged -= new LevelsManager.MissionDelegate(UpdateMission);
		LevelsMngr.MissionGroupChanged -= new LevelsManager.MissionGroupDelegate(UpdateMissionGroup);
		LevelsMngr.CityChanged -= new LevelsManager.CityDelegate(UpdateCity);
	}
	
}
