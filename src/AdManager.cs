/*
 * Runs the rewarded-video offer on a game-over panel. ShowAdPanel opens it with watch and
 * surrender usable, ShowRewardedAd plays the ad, and HandleShowResult unlocks retry only when the
 * ad finishes. HideAdPanel is the decline path: it logs an analytics event, hides the panel and
 * hands control to GameOver's defeat effects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;

public class AdManager : MonoBehaviour
{
	public GameObject gameController;
   public GameObject adPanel;
   public bool videoWatched;
   public Button watchVideoButton;
   public Button retryButton;
   public Button surrenderButton;

	public void ShowRewardedAd()
	{
        // Cleared first so that a skipped, failed or unavailable ad leaves it false.
        videoWatched = false;
        if (Advertisement.IsReady("rewardedVideo"))
		{

			var options = new ShowOptions {resultCallback = HandleShowResult};

			Advertisement.Show("rewardedVideo", options);

		}
		else
		{
			Debug.Log("Advertisement not ready :(");
		}

    }

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				GameAnalytics.NewDesignEvent ("Video:Watched");
                Debug.Log("The ad was successfully shown.");

                videoWatched = true;
                watchVideoButton.interactable = false;
                retryButton.interactable = true;
                surrenderButton.interactable = false;

                break;
			// Skipped and failed results only log, leaving the buttons as ShowAdPanel set them, so
			// the player can still try again or surrender.
			case ShowResult.Skipped:
				Debug.Log("The ad has been skipped");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown");
				break;
		}
	}

    public void ShowAdPanel()
    {
        adPanel.SetActive(true);
        watchVideoButton.interactable = true;
            retryButton.interactable = false;
            surrenderButton.interactable = true;
   }

   public void HideAdPanel()
   {
		GameAnalytics.NewDesignEvent ("Video:Rejected");

      adPanel.SetActive(false);
      GameOver.retrying = false;
		gameController.GetComponent<GameOver>().DefeatEffects();

   }
}
