/*
 * Saves and loads PlayerGameData as JSON in one file under Unity's persistent data path, keeping
 * it in step with the static PlayerGameData.current.
 */
using System;
using System.IO;
using UnityEngine;

public static class PersistenceController
{
	
	private static string persistenceFilePath = "/playerSavedData.gd";
	public static PlayerGameData playerSavedData = new PlayerGameData();

	public static void Save()
	{
		// Save takes the instance held in current and serializes it.
		playerSavedData = PlayerGameData.current;

		File.WriteAllText(Application.persistentDataPath + persistenceFilePath, JsonUtility.ToJson(PersistenceController.playerSavedData));

	}
	
	public static void Load()
	{
		if(File.Exists(Application.persistentDataPath + persistenceFilePath))
		{
			string json = File.ReadAllText(Application.persistentDataPath + persistenceFilePath);
			try {
				// If parsing throws, the catch returns before current is touched, so the data
				// already in memory stays in use.
				PersistenceController.playerSavedData = JsonUtility.FromJson<PlayerGameData>(json);
			}
			catch (ArgumentException) {
				// Saves in an unreadable format are ignored
				return;
			}
			PlayerGameData.current = playerSavedData;

		}
	}
}
