/*
 * Backs a custom-battle screen of five cycling selectors and turns the shown options into
 * map-generation settings. Arrows step a selector through its list with wrap-around and reset
 * every later selector to its first option; startBattle stores the position of each shown option
 * in MapGenerator and loads the map-generation scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CustomBattleMenu : MonoBehaviour
{
	public Text[] selectorTexts;

	private List<string> nPlayers, scenarios, nodeStructures, specialNodes;
	private List<string>[] selectors;

	void Awake()
	{
		selectors = new List<string>[5];

		selectors[0] = new List<string>
		{
			"Conquest"
		};
		selectors[1] = new List<string>
		{
			"1v1", "FFA (3 players)", "FFA (4 players)"
		};
		selectors[2] = new List<string>
		{
			"Forest", "Lava"
		};
		selectors[3] = new List<string>
		{
			"7 Nodes", "9 Nodes", "10 Nodes", "11 Nodes"
		};
		selectors[4] = new List<string>
		{
			"None"
		};
		
		// selectorTexts must have at most five entries, matching the lists in selectors in order.
		for (int i = 0; i < selectorTexts.Length; i++)
			selectorTexts[i].text = selectors[i][0];
	}

	public void increaseSelector(int index)
	{
		// The current choice is recovered by matching the shown text, so labels within one list
		// must be distinct.
		int currentIndex = selectors[index].IndexOf(selectorTexts[index].text);
		int newIndex = currentIndex + 1;

		// On "FFA (4 players)" (index 2) the next index is 3, which equals Count, so it wraps to
		// "1v1".
		if (newIndex >= selectors[index].Count)
			newIndex = 0;

		selectorTexts[index].text = selectors[index][newIndex];

		ResetNextSelectors(index + 1);
	}

	public void decreaseSelector(int index)
	{
		int currentIndex = selectors[index].IndexOf(selectorTexts[index].text);
		int newIndex = currentIndex - 1;

		if (newIndex < 0)
			newIndex = selectors[index].Count - 1;

		selectorTexts[index].text = selectors[index][newIndex];

		ResetNextSelectors(index + 1);
	}

	// Reset the selectors to their choice index number
	// after a new selector chooses another selection
	void ResetNextSelectors(int firstIndex)
	{
		for (int i = firstIndex; i < selectorTexts.Length; i++)
			selectorTexts[i].text = selectors[i][0];
	}

	public void startBattle(int index)
	{
		MapGenerator.gameMode = selectors[0].IndexOf(selectorTexts[0].text);
		// Positions are stored, not labels: "1v1" gives players = 0 and "9 Nodes" gives nNodes =
		// 1.
		MapGenerator.players = selectors[1].IndexOf(selectorTexts[1].text);
		MapGenerator.scenarioIndex = selectors[2].IndexOf(selectorTexts[2].text);
		MapGenerator.nNodes = selectors[3].IndexOf(selectorTexts[3].text);
		MapGenerator.specialNodes = selectors[4].IndexOf(selectorTexts[4].text);
		MapGenerator.generatingCustomMap = true;

		SceneManager.LoadScene("GenerateMapGameScene");
	}
}
