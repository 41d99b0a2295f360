/*
 * Sets up the splash scene. It loads saved data, initialises and activates Google Play Games as
 * the Social platform and starts sign-in. It then fades the logo in and out and switches to the
 * main menu after 3.5 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class SplashScreenController : MonoBehaviour {

	public Image logo;

	void Awake(){

		PersistenceController.Load();

		//get googple play services
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ().Build ();

		//get the cliend and init
		PlayGamesPlatform.InitializeInstance(config);

		//enable debug logging
		PlayGamesPlatform.DebugLogEnabled = true;

		//get the achievement capability of the app
		PlayGamesPlatform.Activate ();
		// Authentication finishes asynchronously; on success, the signed-in name is stored in
		// PlayerGameData.
		Social.localUser.Authenticate ((bool success) => {
			if(success){
				PlayerGameData.current.playerName = Social.localUser.userName.ToString();
			}
		});

		StartCoroutine (LogoFade (1));
		StartCoroutine (LoadMainMenu(3.5f));
	}

	void Start () {
		
	}

	/// <summary>
	/// With time 1, alpha jumps to 0, fades in over 1 s, holds until 2 s, then fades out by 3 s,
	/// ahead of the 3.5 s scene switch.
	/// </summary>
	IEnumerator LogoFade(float time){
		logo.CrossFadeAlpha (0, 0, false);
		logo.CrossFadeAlpha (1, time, false);
		yield return new WaitForSeconds(time + 1);
		logo.CrossFadeAlpha (0, time, false);
	}

	IEnumerator LoadMainMenu(float time){
		yield return new WaitForSeconds(time);
		SceneManager.LoadScene ("MainMenu");
	}
}
