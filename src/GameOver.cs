/*
 * Handles the end of a battle: it reports analytics, shows the victory or defeat screen, updates
 * saved stage progress and gives the gear display its animation range. A first defeat pauses
 * behind an ad panel; otherwise both outcomes go through ShowGameOverUI, a sound and
 * setupGearAnim, which applies UpdateStageProgress and configures GearScript. The static retrying
 * flag survives the reload PlayAgain triggers, so a replayed battle skips the ad panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameOver : MonoBehaviour
{
    public static bool retrying = false;

    public static int currentEnvironment;
    public static int currentStructure;
    public GameObject gameOverUI;
    public GameObject endGameUI;
    public GameObject adPanel;

    public GameObject gameOverImage;
    public Sprite defeatSprite;
    public Sprite victorySprite;

    GearScript gearScript;
    
    
    /// <summary>
    /// Set when a stage-up has just reset progress to 0, so the gear still fills to 100% on the
    /// finished stage; setupGearAnim clears it.
    /// </summary>
    bool shouldIshow100;
    AudioController audioController;

    void Start()
    {
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        // Restores normal speed, since the game-over paths leave timeScale at 0 and that value
        // carries across a scene load.
        Time.timeScale = 1;

        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Stage " + PlayerGameData.current.stage.ToString(), PlayerGameData.current.playerName.ToString());
    }

	public void Defeat()
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, "Stage " + PlayerGameData.current.stage.ToString(), PlayerGameData.current.playerName.ToString());
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Stage " + PlayerGameData.current.stage.ToString() + ":Game Total Time", Time.timeSinceLevelLoad);
        
        // On this path the game is paused behind the ad panel, and DefeatEffects is not called
        // here.
        if (!retrying)
        {   
            Time.timeScale = 0;
            adPanel.SetActive(true);
        }
        else
        {
            DefeatEffects();
            retrying = false;
        }
	}

    public void DefeatEffects()
    {
        ShowGameOverUI(defeatSprite);
        audioController.playDefeat();
        setupGearAnim(false);
    }

    public void Victory()
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Stage " + PlayerGameData.current.stage.ToString(), PlayerGameData.current.playerName.ToString());
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Stage " + PlayerGameData.current.stage.ToString() + ":Game Total Time", Time.timeSinceLevelLoad);
        
        ShowGameOverUI(victorySprite);
        audioController.playWin();
        setupGearAnim(true);

        if(retrying)
            retrying = false;
    }

    void ShowGameOverUI(Sprite sprite)
    {
        // Pausing here freezes the battle; GearScript.adjustProgress sets timeScale back to 1 when
        // its animation starts.
        Time.timeScale = 0;
        gameOverUI.SetActive(true);
        gameOverImage.GetComponent<Image>().sprite = sprite;
    }

	public void PlayAgain()
	{
        retrying = true;
        // Reloads the active scene with retrying already set, so the next Defeat goes straight to
        // its effects.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);    
    }

	public void BackToMenu()
	{
        SceneManager.LoadScene("MainMenu");    
	}

    void UpdateStageProgress(bool victory)
    {
        int stage = PlayerGameData.current.stage;
        float stageProgress = 0;
            
    
        // A loss costs half a win on stages 1, 2, 3, 5, 6 and 7, three quarters of one on stage 4,
        // and a full win on stage 8.
        if (stage == 1)
        {
            if (victory)
                stageProgress = 0.20f;
            else
                stageProgress = -0.1f;
        }
        else if (stage == 2)
        {
            if (victory)
                stageProgress = 0.10f;
            else
                stageProgress = -0.05f;
        }
        else if (stage == 3)
        {
            if (victory)
                stageProgress = 0.15f;
            else
                stageProgress = -0.075f;
        }
        else if (stage == 4)
        {
            if (victory)
                stageProgress = 0.10f;
            else
                stageProgress = -0.075f;
        }
        else if (stage == 5)
        {
            if (victory)
                stageProgress = 0.10f;
            else
                stageProgress = -0.05f;
        }
        else if (stage == 6)
        {
            if (victory)
                stageProgress = 0.10f;
            else
                stageProgress = -0.05f;
        }
        else if (stage == 7)
        {
            if (victory)
                stageProgress = 0.10f;
            else
                stageProgress = -0.05f;
        }
        else if (stage == 8)
        {
            if (victory)
                stageProgress = 0.05f;
            else
                stageProgress = -0.05f;
        }
        else
        {
            // Any stage outside 1 to 8 keeps a delta of 0, so only truncation and saving happen.
            Debug.LogError("Wrong stage");
        }
        
        PlayerGameData.current.stageProgress += stageProgress;
        
        if (PlayerGameData.current.stageProgress < 0)
        {
            if (stage == 1)
            {
                PlayerGameData.current.stageProgress = 0.00f;
            }
            else
            {
                stage = stage - 1;
                PlayerGameData.current.stage = stage;
                // A stage 3 loss of 0.075 from 0.05 leaves -0.025, so the player returns to stage
                // 2 at 1 - 0.225 = 0.775 before truncation.
                PlayerGameData.current.stageProgress = 1f - (3 * -stageProgress);
            }
        }
        else if (PlayerGameData.current.stageProgress >= 1)
        {
            if (stage == 8)
            {
                unlockAchievment(8);
                PlayerGameData.current.stageProgress = 1;
                
                // The gameCompleted save and the end-game screen happen only the first time stage
                // 8 is filled.
                if(!PlayerGameData.current.gameCompleted)
                {
                    PlayerGameData.current.gameCompleted = true;
                    PersistenceController.Save();
                    endGameUI.SetActive(true);
                }
            }
            else
            {
                shouldIshow100 = true;
                unlockAchievment(stage);
                // Progress beyond 1 is dropped; the new stage starts at 0.
                stage = stage + 1;
                PlayerGameData.current.stage = stage;
                PlayerGameData.current.stageProgress = 0.0f;
            }
        }

        sanitizeProgress();
        PersistenceController.Save();
    }

    void sanitizeProgress()
    {
        // Truncates to two decimals: 0.4567 becomes 45.67, then 45, then 0.45.
        float toIntProgess = (float)System.Math.Truncate(PlayerGameData.current.stageProgress * 100);
        PlayerGameData.current.stageProgress = toIntProgess / 100;
    }
    
    void setupGearAnim(bool _victory)
    {
        // Read before UpdateStageProgress changes the data, so the gear starts from the old value.
        double lastPercent = (PlayerGameData.current.stageProgress * 100);

        UpdateStageProgress(_victory);
        double targetPercent = shouldIshow100 ? 100 : (PlayerGameData.current.stageProgress * 100);

        // The gear is found by fixed child positions under gameOverUI: child 4, then its child 0.
        gearScript = gameOverUI.transform.GetChild(4).GetChild(0).GetComponent<GearScript>();
        
        gearScript.animFrom = lastPercent;
        gearScript.animTo = targetPercent;

        // After a stage-up the data already holds the next stage, so the gear shows the one just
        // finished.
        gearScript.stageOnlyForShowing = shouldIshow100 ? PlayerGameData.current.stage - 1 : PlayerGameData.current.stage;
        gearScript.fromGameOver = true;
        shouldIshow100 = false;
    }

    private void unlockAchievment(int stageCompleted)
    {
        string achievmentID = null;
        switch (stageCompleted)
        {
            case 1:
                achievmentID = "ACHIEVEMENT_ID_STAGE_1";
                break;
            case 2:
                achievmentID = "ACHIEVEMENT_ID_STAGE_2";
                break;
            case 3:
                achievmentID = "ACHIEVEMENT_ID_STAGE_3";
                break;
            case 4:
                achievmentID = "ACHIEVEMENT_ID_STAGE_4";
                break;
            case 5:
                achievmentID = "ACHIEVEMENT_ID_STAGE_5";
                break;
            case 6:
                achievmentID = "ACHIEVEMENT_ID_STAGE_6";
                break;
            case 7:
                achievmentID = "ACHIEVEMENT_ID_STAGE_7";
                break;
            case 8:
                achievmentID = "ACHIEVEMENT_ID_STAGE_8";
                break;
        }

        // Stages outside 1 to 8 leave the id null, so nothing is reported.
        if (achievmentID != null)
        {
            // 100 reports the achievement as fully reached; the callback ignores whether reporting
            // succeeded.
            Social.ReportProgress(achievmentID, 100, (bool success) =>
            {
            });
        }
    }
}
