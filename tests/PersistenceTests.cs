/*
 * Saves player data, clears it in memory and loads it back, checking that the fields survive the
 * round trip.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PersistenceTests : GameTest
{
    [Fact]
    public void SaveIsReadBackAndAnUnreadableSaveIsIgnored()
    {
        PlayerGameData.current = new PlayerGameData { stage = 3, stageProgress = 0.45f, tutorialPlayed = true };
        PlayerGameData.current.selectedMaps.Add(5);
        PersistenceController.Save();
        PlayerGameData.current = new PlayerGameData();

        PersistenceController.Load();
        Assert.Equal(3, PlayerGameData.current.stage);
        Assert.Equal(0.45f, PlayerGameData.current.stageProgress);
        Assert.True(PlayerGameData.current.tutorialPlayed);
        Assert.Equal(new[] { 5 }, PlayerGameData.current.selectedMaps);

        // A save file that is not JSON must leave the data already in memory untouched.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerSavedData.gd"), "{ not json");
        PersistenceController.Load();
        Assert.Equal(3, PlayerGameData.current.stage);
    }
}
