/*
 * Builds the battle map when the scene loads. It either activates a custom environment and node
 * structure chosen through static fields, or picks a random map for the player's stage. A stage
 * map comes from that stage's list of structure and environment index pairs. Structures among the
 * three most recently played are skipped; that list is kept in PlayerGameData and saved. The
 * chosen objects are then activated and every path connection gets the stage's sprite. The choice
 * is recorded on GameOver so a retry rebuilds the same map, and each AI player gets an AI
 * component copied from the stage's template.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGenerator : MonoBehaviour {

	public int playerStage;
	public bool debugging;
	/// <summary>
	/// Static fields are set before this scene loads and keep their values across scene changes. Of
	/// these, only scenarioIndex and nNodes are read in this class.
	/// </summary>
	public static int gameMode;
	public static int players;
	public static int scenarioIndex;
	public static int nNodes, specialNodes;
	public GameObject[] environments;
	public GameObject[] nodeStructures;

	public static bool generatingCustomMap;

	/// <summary>
	/// Indexed by stage minus one, so stage 3 uses aiList[2] as the template.
	/// </summary>
	public AIController[] aiList; 
	public GameObject[] aiPlayers;

	public Sprite forestPath;
	public Sprite lavaPath;

	//Stage 01 
	//Available maps to play, structure with env.
	public int [][] stage_01_mapList = { new int[2], new int[]{0,1}, new int[]{1,0}, new int[]{1,1},  new int[]{2,0}, new int[]{2,1}, new int[]{3,0}, new int[]{3,1}, new int[]{4,2}, new int[]{4,3}};
	//Stage 02
	public int [][] stage_02_mapList = { new int[]{1,1}, new int[]{1,2}, new int[]{2,0}, new int[]{2,1},  new int[]{3,1}, new int[]{3,2}, new int[]{4,3}, new int[]{4,3}, new int[]{5,1}, new int[]{5,2}, new int[]{5,3}, new int[]{6,0}, new int[]{6,1}, new int[]{6,2}, new int[]{7,0}, new int[]{7,1}, new int[]{8,1}, new int[]{8,2}};
	//Stage 03
	public int [][] stage_03_mapList = { new int[]{1,2}, new int[]{2,2}, new int[]{4,3}, new int[]{5,2}, new int[]{5,3},  new int[]{6,1}, new int[]{6,2}, new int[]{7,0}, new int[]{7,1}, new int[]{8,1}, new int[]{8,2}, new int[]{9,0}, new int[]{9,2}, new int[]{10,1}, new int[]{10,2}, new int[]{11,0}, new int[]{11,2}, new int[]{12,0}, new int[]{12,2}, new int[]{13,1}, new int[]{13,2}, new int[]{14,4}};
	//Stage 04
	public int [][] stage_04_mapList = { new int[]{1,2}, new int[]{2,2}, new int[]{4,3}, new int[]{5,2}, new int[]{5,3},  new int[]{6,1}, new int[]{6,2}, new int[]{7,0}, new int[]{7,1}, new int[]{8,1}, new int[]{8,2}, new int[]{9,0}, new int[]{9,2}, new int[]{10,1}, new int[]{10,2}, new int[]{11,0}, new int[]{11,2}, new int[]{12,0}, new int[]{12,2}, new int[]{13,1}, new int[]{13,2}, new int[]{14,4}, new int[]{15,4}};
	//Stage 05
	public int [][] stage_05_mapList = { new int[]{2,6}, new int[]{4,6}, new int[]{6,6}, new int[]{7,6},  new int[]{8,6}, new int[]{9,6}, new int[]{11,6}, new int[]{13,6}, new int[]{16,7}, new int[]{17,7}, new int[]{18,6}, new int[]{19,8}, new int[]{20,9}};
	//Stage 06
	public int [][] stage_06_mapList = { new int[]{10,6}, new int[]{11,6}, new int[]{13,6}, new int[]{16,7}, new int[]{17,7}, new int[]{18,6}, new int[]{19,8}, new int[]{20,9}, new int[]{21,10}, new int[]{22,10}, new int[]{23,11}, new int[]{26,6}, new int[]{30,11}};
	//Stage 07
	public int [][] stage_07_mapList = { new int[]{18,6}, new int[]{19,8}, new int[]{21,10}, new int[]{23,11}, new int[]{24,9}, new int[]{25,6}, new int[]{26,6}, new int[]{27,6}, new int[]{28,7}, new int[]{30,11}, new int[]{32,9}, new int[]{34,12}, new int[]{35,12}};
	//Stage 08
	public int [][] stage_08_mapList = { new int[]{18,6}, new int[]{19,8}, new int[]{24,9}, new int[]{25,6}, new int[]{26,6}, new int[]{27,6}, new int[]{28,6}, new int[]{28,7}, new int[]{29,6}, new int[]{29,10}, new int[]{31,6}, new int[]{31,8}, new int[]{33,12}};

	// Use this for initialization
	void Awake () {

		// With debugging on, the playerStage set in the Inspector is used instead of the saved
		// stage.
		if(!debugging){
			playerStage = PlayerGameData.current.stage;
		}


		if (generatingCustomMap) {
			// A custom map only activates its two objects. No AI, path sprites or recent-map
			// record are set up.
			GenerateCustomMap ();
		} else {
			GenerateMapFromLevel(playerStage);
		}
	}

	private void GenerateCustomMap(){
		environments [scenarioIndex].SetActive (true);
		nodeStructures [nNodes].SetActive (true);
	}

	private void GenerateMapFromLevel(int stage){
		
		int envNum = 0;
		int structNum = 0;

		// Stays the template when the stage is outside 1 to 8.
		AIController aiTemplate = aiList[0];

		//Select parent map index
		int listSize = 0;

		if (stage == 1) {

			// Each entry is {structure index, environment index}. The first stage-1 entry, new
			// int[2], is {0,0}.
			listSize = stage_01_mapList.Length;
			//Select map index
			int MapIndex = UnityEngine.Random.Range (0, listSize);
			//check is MapIndex not included in array de played maps
			MapIndex = cheackMapIndex(MapIndex, stage_01_mapList[MapIndex][0], stage_01_mapList);

			//structure
			structNum = stage_01_mapList[MapIndex][0];

			//environment
			envNum = stage_01_mapList[MapIndex][1];

			//ai list [place in the array]
			aiTemplate = aiList[0];

		} else if (stage == 2) {
			
			listSize = stage_02_mapList.Length;
			// The integer form of Range excludes the upper bound, so any entry from 0 to Length-1
			// can come up. A pair listed twice, like {4,3} here, is twice as likely.
			int MapIndex = UnityEngine.Random.Range (0, listSize);
			// Only the structure is checked against recent maps, so a played structure counts as
			// played whatever its environment.
			MapIndex = cheackMapIndex(MapIndex, stage_02_mapList[MapIndex][0], stage_02_mapList);

			//structure
			structNum = stage_02_mapList[MapIndex][0];

			//environment
			envNum = stage_02_mapList[MapIndex][1];

			aiTemplate = aiList[1]; 

		} else if (stage == 3) {
			
			listSize = stage_03_mapList.Length;
			int MapIndex = UnityEngine.Random.Range (0, listSize);
			MapIndex = cheackMapIndex(MapIndex, stage_03_mapList[MapIndex][0], stage_03_mapList);

			//structure
			structNum = stage_03_mapList[MapIndex][0];

			//environment
			envNum = stage_03_mapList[MapIndex][1];

			aiTemplate = aiList[2];

		} else if (stage == 4) {
			
			listSize = stage_04_mapList.Length;
			int MapIndex = UnityEngine.Random.Range (0, listSize);
			MapIndex = cheackMapIndex(MapIndex, stage_04_mapList[MapIndex][0], stage_04_mapList);

			//structure
			structNum = stage_04_mapList[MapIndex][0];

			//environment
			envNum = stage_04_mapList[MapIndex][1];

			aiTemplate = aiList[3];

		} else if (stage == 5) {
			
			listSize = stage_05_mapList.Length;

			int MapIndex = UnityEngine.Random.Range (0, listSize);
			MapIndex = cheackMapIndex(MapIndex, stage_05_mapList[MapIndex][0], stage_05_mapList);

			//structure
			structNum = stage_05_mapList[MapIndex][0];

			//environment
			envNum = stage_05_mapList[MapIndex][1];

			aiTemplate = aiList[4];

		} else if (stage == 6) {
			
			listSize = stage_06_mapList.Length;
			int MapIndex = UnityEngine.Random.Range (0, listSize);
			MapIndex = cheackMapIndex(MapIndex, stage_06_mapList[MapIndex][0], stage_06_mapList);

			//structure
			structNum = stage_06_mapList[MapIndex][0];

			//environment
			envNum = stage_06_mapList[MapIndex][1];

			aiTemplate = aiList[5];

		} else if (stage == 7) {
			
			listSize = stage_07_mapList.Length;
			int MapIndex = UnityEngine.Random.Range (0, listSize);
			MapIndex = cheackMapIndex(MapIndex, stage_07_mapList[MapIndex][0], stage_07_mapList);

			//structure
			structNum = stage_07_mapList[MapIndex][0];

			//environment
			envNum = stage_07_mapList[MapIndex][1];

			aiTemplate = aiList[6];

		} else if (stage == 8) {
			
			listSize = stage_08_mapList.Length;
			int MapIndex = UnityEngine.Random.Range (0, listSize);
			MapIndex = cheackMapIndex(MapIndex, stage_08_mapList[MapIndex][0], stage_08_mapList);

			//structure
			structNum = stage_08_mapList[MapIndex][0];

			//environment
			envNum = stage_08_mapList[MapIndex][1];

			aiTemplate = aiList[7];

		} else {
			// envNum and structNum stay 0, so structure 0 and environment 0 are still activated,
			// with aiList[0] as the template.
			Debug.LogError ("No stage or wrong stage selected");
		}


		// A retry replaces the random pick with the map recorded at the end of the previous build.
		if (GameOver.retrying) {
			envNum = GameOver.currentEnvironment;
			structNum = GameOver.currentStructure;
		}

		//if played maps is complete, erase the first one
		if(PlayerGameData.current.selectedMaps.Count == 3){
			// Keeps at most three recent structures: [2,5,7] plus 4 becomes [5,7,4]. A retried map
			// is added again like any other.
			PlayerGameData.current.selectedMaps.RemoveAt(0);
		}

		//Save played map
		PlayerGameData.current.selectedMaps.Add(structNum);

		//Save Map selected index
		PersistenceController.Save();

		//activate env
		if (!debugging) {
			// With debugging on, nothing is activated, though the structure's path sprites below
			// are still replaced.
			environments [envNum].SetActive (true);
			nodeStructures [structNum].SetActive (true);
		}

		// Read back by the retry branch above the next time a stage map is built.
		GameOver.currentStructure = structNum;
		GameOver.currentEnvironment = envNum;

		Sprite pathSprites = SelectPathSprites(stage);
		// Expects child 0 of the structure to hold containers whose children are the path
		// connections, each with a SpriteRenderer.
		GameObject nodeSystemUsed = nodeStructures[structNum].transform.GetChild(0).gameObject;
		for(int i = 0; i < nodeSystemUsed.transform.childCount; i++){
			GameObject container = nodeSystemUsed.transform.GetChild (i).gameObject;
			for (int j = 0; j < container.transform.childCount; j++) {
				GameObject connection = container.transform.GetChild (j).gameObject;
				connection.GetComponent<SpriteRenderer>().sprite = pathSprites;
			}
		}


		for (int i = 0; i < aiPlayers.Length; i++) {
			//normal ai
			var ai = aiPlayers [i].AddComponent (aiTemplate.GetType()) as AIController;
			ai.minAttackTimer = aiTemplate.minAttackTimer;
			ai.maxAttackTimer = aiTemplate.maxAttackTimer;
		}
	}

	private Sprite SelectPathSprites(int stage){
		// Stages up to 4, including any lower value, use the forest path; every higher stage uses
		// lava.
		if (stage <= 4){
			return forestPath;
		}
		else {
			return lavaPath;
		}
	}

	//not dup
	private int  cheackMapIndex(int selectedMap, int _currentNodeStructIndex, int[][] mapList) {
		
		// Save data without the list gets an empty one on first use.
		if (PlayerGameData.current.selectedMaps == null) {
			PlayerGameData.current.selectedMaps = new List<int>();	
		}

		//print all emelenent
		foreach (int selectedMaps in PlayerGameData.current.selectedMaps) {
			Debug.Log("MAps played: "+selectedMaps);
		}
		// When the candidate's structure is in the recent list, a new random index is drawn and
		// checked the same way, recursively. The returned index is either the original or one
		// whose structure is not recent. For example, with recent [1,3] and candidate structure 3,
		// a redraw yielding structure 2 is returned. Every stage list has more than three distinct
		// structures, so an unplayed one exists.
		for (int i = 0,sizeList = PlayerGameData.current.selectedMaps.Count;i < sizeList; ++i)
		{
			//chack map is already played
			if(PlayerGameData.current.selectedMaps[i] == _currentNodeStructIndex){
				int listSize = mapList.Length;

				selectedMap = UnityEngine.Random.Range (0, listSize);
				
				//select anotehr randomly
				selectedMap = cheackMapIndex(selectedMap,mapList[selectedMap][0],mapList);
			} 
		}
		return selectedMap;
	}
}
