/*
 * Sends the player straight from the splash scene to the MainMenu scene on start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour {
	
	
	void Start(){
		SceneManager.LoadScene("MainMenu");
	}
	
	IEnumerator GoToMainMenu(float time){
		yield return new WaitForSeconds(time);
	}
	
}
