/*
 * Runs the play scene: it freezes the game behind an info panel until StartGame, switches between
 * the main, zoom and bullet cameras, and shows the success or failure panel at the end of a
 * mission. Awake enables the selected weapon model and swaps the music; Start looks up managers
 * and cameras by tag. Other scripts call ReloadStarted, ReloadFinished, BulletCamActivated and
 * FailedMission, and these route through UpdateZoom and the end-of-mission coroutines.
 * IsGameStarted and DelayFade together decide when the fade overlay is visible.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayScreenController : MonoBehaviour {
	
	public GameObject SucceedPanel, FailedPanel, InfoPanel, BackBtn;
	public GameObject Fade;
	public GameObject ZoomImage;
	public GameObject BulletBaseContainer;
	public GameObject InfoButton;
	public bool IsGameStarted = false, IsReloading = false;
	private EnergyManager EnergyMngr;
	public GameObject EnergyBuyPopup;
	private CoinManager CoinMngr;
	private LevelsManager LevelMngr;
	private Camera MainCam, ZoomCam, TargetCam;
	private float targetZoom;
	private PlayerShooting PlyrShooting;
	private GameObject Player;
	public Slider ZoomSlider;
	private WeaponsManager WeaponsMngr;
	private Camera BulletCam;
	private bool BulletCamActive = false;
	private PlayerLook PlyrLook;
	private GameObject[] Targets;
	private SoundManager SoundMngr;
	public Text InfoPanelPlayButtonText;
	/// <summary>
	/// Keeps Update from toggling the fade overlay during the delay before the success panel.
	/// </summary>
	private bool DelayFade = false;
	
	void Awake(){
		SoundMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<SoundManager>();
		WeaponsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<WeaponsManager>();
		// Invoke counts scaled time, so the game freezes 2.5 seconds in unless StartGame cancels
		// this first.
		Invoke("SetTimeScaleToZero",2.5f);

		Player = GameObject.FindGameObjectWithTag("Player");
		// The weapon model is found as a child of WeaponHolder named exactly like the selected
		// weapon.
		Player.transform.Find("WeaponHolder").Find(WeaponsMngr.SelectedWeapon.Name).gameObject.SetActive(true);
		PlyrLook = Player.GetComponent<PlayerLook>();

		SoundMngr.Theme.Stop();
		SoundMngr.City.Play();
	}
	
	void SetTimeScaleToZero() {
		Time.timeScale = 0;
	}
	 
	void Start () {
		InfoPanel.SetActive(true);
		FailedPanel.SetActive(false);
		SucceedPanel.SetActive(false);
		BackBtn.SetActive(false);

		EnergyMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>();
		CoinMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<CoinManager>();
		LevelMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
		
		MainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		ZoomCam = GameObject.FindGameObjectWithTag("ZoomCam").GetComponent<Camera>();
		ZoomCam.enabled = false;
		TargetCam = GameObject.FindGameObjectWithTag("TargetCam").GetComponent<Camera>();
		// The target camera is shown only for mission groups with ShowTarget set.
		TargetCam.enabled = LevelMngr.ActiveMissionGroup.ShowTarget;
		BulletCam = GameObject.FindGameObjectWithTag("BulletCam").GetComponent<Camera>();
		BulletCam.enabled = false;
		
		PlyrShooting = GameObject.FindGameObjectWithTag("WeaponBarrel").GetComponent<PlayerShooting>();
		
	}
	
	void Update() {

		// The fade overlay is visible whenever the game is not running, except while DelayFade
		// holds it off.
		if (!DelayFade)
			Fade.SetActive(!IsGameStarted);
		
		if (ZoomCam.enabled)
		{
			// Uses unscaled time so the zoom keeps easing even while Time.timeScale is 0.
			ZoomCam.fieldOfView += (targetZoom-ZoomCam.fieldOfView)*Time.unscaledDeltaTime*10f;
		}

	}
	
	void FixedUpdate(){
    }
	
	public void AttemptShoot(){
		PlyrShooting.Shoot();
	}
	
	public void ReloadStarted(){
		IsReloading = true;
		UpdateZoom();
	}
	
	public void ReloadFinished(){
		IsReloading = false;
		// Invoke counts scaled time, so this delay stalls while the game is paused.
		Invoke("UpdateZoom",0.1f);
	}
	
	public void UpdateZoom(){
		
		// Reloading or an active bullet camera forces the unzoomed state regardless of the slider.
		float value = IsReloading || BulletCamActive ? 1f : ZoomSlider.value;
		
		if (value == 1f){
			MainCam.enabled = !BulletCamActive;
			ZoomCam.enabled = false;
			ZoomImage.SetActive(false);
			// The field of view is reset so the next zoom eases from 60.
			ZoomCam.fieldOfView = 60f;
		}else{
			MainCam.enabled = false;
			ZoomCam.enabled = true;
			ZoomImage.SetActive(true);
			// A slider value of 0.5 gives a target field of view of 55.
			targetZoom = 60f-(value*10f);	
		}
	}
	
	public void BulletCamActivated(){
		BulletCamActive = true;
		UpdateZoom();
		PlyrLook.LockMove(true);
		// Success is declared half a second of game time after the bullet camera starts.
		Invoke("SucceedMission",0.5f);
	}
	
	public void BulletCamDeactivated(){
		BulletCamActive = false;
		BulletCam.enabled = false;
		UpdateZoom();
		PlyrLook.LockMove(false);
	}
	
	public void PauseMenu(){
		IsGameStarted = false;
		InfoPanel.SetActive(true);
		ZoomSlider.gameObject.SetActive(false);
		BulletBaseContainer.SetActive(false);
		InfoButton.SetActive(false);
		Time.timeScale = 0;
	}
	
	public void StartGame(){
		SDKManager.GetInstance().AdShowRequest_Unity(2, 3, "");
		IsGameStarted = true;
		InfoPanel.SetActive(false);
		ZoomSlider.gameObject.SetActive(true);
		BulletBaseContainer.SetActive(true);
		InfoButton.SetActive(!LevelMngr.ActiveMissionGroup.ShowTarget);
		Time.timeScale = 1;
		// Stops the pending freeze from Awake; later pauses go through PauseMenu instead.
		CancelInvoke("SetTimeScaleToZero");
		// After the first start the info panel's play button reads as resume.
		InfoPanelPlayButtonText.text = LanguageManager.Instance.ActiveLanguage.Words["Resume"];
	}
	
	public void FailedMission(Enums.GameOverType type){
		
		// The failure reason text is looked up by the enum value's name in the active language's
		// words.
		FailedPanel.GetComponent<FailHud>().FailReasonText.text = LanguageManager.Instance.ActiveLanguage.Words[type.ToString()];
		
		StartCoroutine(FailPanel(3f));
	}

	IEnumerator FailPanel(float time)
    {
		SDKManager.GetInstance().AdShowRequest_Unity(2, 3, "");
		yield return new WaitForSeconds(time);
		FailedPanel.SetActive(true);
		IsGameStarted = false;
		ZoomSlider.gameObject.SetActive(false);
		BulletBaseContainer.SetActive(false);
		InfoButton.SetActive(false);
	}
	
	/// <summary>
	/// The reward is added, the mission marked completed and the game saved at once, before the
	/// panel appears.
	/// </summary>
	public void SucceedMission(){
		DelayFade = true;
		IsGameStarted = false;
		CoinMngr.Coin += SucceedPanel.GetComponent<SuccessHud>().GetTotalReward();
		LevelMngr.ActiveMission.Completed = true;
		LevelMngr.SaveGame();
		
		StartCoroutine(SuccessPanel(3f));
		
	}

    IEnumerator SuccessPanel(float time)
    {
		SDKManager.GetInstance().AdShowRequest_Unity(2, 3, "");
		// WaitForSeconds counts scaled game time.
		yield return new WaitForSeconds(time);
		DelayFade = false;
		ZoomSlider.gameObject.SetActive(false);
		SucceedPanel.SetActive(true);
		BulletBaseContainer.SetActive(false);
		InfoButton.SetActive(false);
	}
	
	public void GoToWeaponsScreen()
	{
		SDKManager.GetInstance().AdShowRequest_Unity(2, 3, "");
		SoundMngr.City.Stop();
		SoundMngr.Theme.Play();
		SceneManager.LoadScene("WeaponScreen");
	}

	public void GoToMissionsScreen()
	{
		SDKManager.GetInstance().AdShowRequest_Unity(2, 3, "");
		SoundMngr.City.Stop();
		SoundMngr.Theme.Play();
		SceneManager.LoadScene("MissionScreen");
	}

	public void RestartMissions()
	{
		SDKManager.GetInstance().AdShowRequest_Unity(2, 3, "");
		// Same energy check as on the mission screen: with no energy the scene is not reloaded.
		if (EnergyMngr.Energy <= 0)
		{
			FindObjectOfType<ShowMsg>().ShowByTime("体力不足");
			return;
		}
		
		EnergyMngr.PlayGame();
				
		SceneManager.LoadScene("PlayScene");
	}
	
	/// <summary>
	/// Scans every object tagged Target, each expected to carry a Citizen; with none found the
	/// result is false.
	/// </summary>
	public bool IsThereAnyTargetAlive(){
		Targets = GameObject.FindGameObjectsWithTag("Target");
		bool aliveFound = false;
		for (int i = 0; i < Targets.Length; i++)
			if (!Targets[i].GetComponent<Citizen>().IsDead)
				aliveFound = true;
		return aliveFound;
	}
	
}
