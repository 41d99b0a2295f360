/*
 * Drives the main menu. It shows the tutorial prompt on first run and quits after two Escape
 * presses. Its button handlers switch scenes, open external pages, show achievements and toggle
 * the credits panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {

	bool exitBool;
	public GameObject tutorialPopUp;
	public GameObject creditsPanel;

	// Use this for initialization
	void Start () {
		if (!PlayerGameData.current.tutorialPlayed) {
			tutorialPopUp.SetActive (true);
		}
		// Keeps the device screen from dimming while the menu runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	// Update is called once per frame
	void Update () {
		// Any multi-touch cancels a pending Escape exit.
		if(Input.touchCount > 1) exitBool = false;

		//To close the game on Android
		if (Input.GetKeyDown(KeyCode.Escape) && exitBool == true) {
			// Reached only on a second Escape press. The flag is refreshed below, after this
			// check, so the first press just arms it.
			Application.Quit();
		}

		// Escape arms the exit and any other held key disarms it. With no keys held, the flag is
		// left as it was.
		if(Input.anyKey){
			if(Input.GetKey(KeyCode.Escape)){
				exitBool = true;
			} else {
				exitBool = false;
			}
		}
	}

	public void LoadCampaignBattle(){
		// MapGenerator reads this static flag in its Awake, so clearing it makes the next map come
		// from the player's stage.
		MapGenerator.generatingCustomMap = false;
		SceneManager.LoadScene ("LoadingScreen");
	}

	public void LoadTutorial(){
		SceneManager.LoadScene ("TutorialScene");
	}

	public void RefuseTutorial(){
		tutorialPopUp.SetActive (false);
		// Saving the flag keeps the prompt from reappearing on later menu starts.
		PlayerGameData.current.tutorialPlayed = true;
		PersistenceController.Save ();
	}

	public void LoadMainMenu(){
		SceneManager.LoadScene ("MainMenu");
	}

	public void ExitGame(){
		Application.Quit ();
	}

	public void openTwitter(){
		Application.OpenURL("https://twitter.com/examplestudio");
	}

	public void openFacebook(){
		Application.OpenURL("https://www.facebook.com/Example-Studio-0000000000000000/");
	}

	public void openTumblr(){
		Application.OpenURL ("http://blog.studio.example/");
	}

	public void openWaterFlame(){
		Application.OpenURL ("http://www.composer.example");
	}

	public void openYouTubeWaterFlame(){
		Application.OpenURL ("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
	}

	public void openGPAchievements(){
		Social.ShowAchievementsUI();
	}

	public void ShowCredits(bool state){
		creditsPanel.SetActive (state);
	}
}
