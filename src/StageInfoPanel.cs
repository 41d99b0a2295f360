/*
 * Shows the difficulty label for the player's current stage. Awake fills an eight-row table of
 * stage descriptions, indexed by stage minus one. Start shows the first entry of the current
 * stage's row.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageInfoPanel : MonoBehaviour {

	public Text aiLevelText;

	private string[][] stages;

	private string[] stage_01_features;
	private string[] stage_02_features;
	private string[] stage_03_features;
	private string[] stage_04_features;
	private string[] stage_05_features;
	private string[] stage_06_features;
	private string[] stage_07_features;
	private string[] stage_08_features;

	void Awake(){
		stage_01_features = new string[] {"RIDICULOUS", "1v1", "Conquest", "Towers"};
		stage_02_features = new string[] {"EASY", "1v1, FFA (3 players)", "Conquest", "Towers"};
		stage_03_features = new string[] {"MEDIUM", "1v1, FFA (3-4 players)", "Conquest", "Towers"};
		stage_04_features = new string[] {"HARD", "1v1, FFA (3-4 players)", "Conquest", "Towers"};
		stage_05_features = new string[] {"VERY HARD", "1v1, 1v2, FFA (3-4 players)", "Conquest", "Towers"};
		stage_06_features = new string[] {"HARDCORE", "1v2, 1v1v2, FFA (4 players)", "Conquest", "Towers"};
		stage_07_features = new string[] {"HELL", "1v2, 1v3, 1v1v2", "Conquest", "Towers"};
		stage_08_features = new string[] {"HELLISH", "1v2, 1v3", "Conquest", "Towers"};

		// Row i describes stage i+1. Each row holds a difficulty, the match types and two further
		// labels.
		stages = new string[8][];
		stages [0] = stage_01_features;
		stages [1] = stage_02_features;
		stages [2] = stage_03_features;
		stages [3] = stage_04_features;
		stages [4] = stage_05_features;
		stages [5] = stage_06_features;
		stages [6] = stage_07_features;
		stages [7] = stage_08_features;
	}

	// Use this for initialization
	void Start () {
		int stageInt = PlayerGameData.current.stage;

		// Awake runs before Start, so the table is ready here. Stage 1 reads stages[0][0],
		// "RIDICULOUS". A stage outside 1 to 8 throws IndexOutOfRangeException.
		aiLevelText.text = stages [stageInt - 1] [0];
	}
}
