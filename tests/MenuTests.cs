/*
 * Drives the game as a player would, by starting scenes, clicking named objects, moving sliders
 * and waiting simulated seconds. It then checks on-screen text, sprites, scene names and the save
 * read back from disk. Each test starts either from the splash screen or from a launch on top of a
 * save written just before, so the menus reflect that save.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstLaunchSignsInAndOpensTheMainMenuWithTheTutorialPopUp()
    {
        Start("SplashScreen");
        Image logo = Find<Image>("Logo");
        // The logo is expected fully opaque at 0.1 seconds and faded out by 2.2 seconds in total,
        // by which time the player name must come from the operating system account.
        Do("wait 0.1");
        Assert.Equal(1f, logo.alpha);
        Do("wait 2.1");
        Assert.Equal(0f, logo.alpha);
        Assert.Equal(Environment.UserName, PlayerGameData.current.playerName);
        // The scene change is pinned between 3.4 seconds (0.1 + 2.1 + 1.2, still on the splash)
        // and 3.6 seconds (main menu).
        Do("wait 1.2");
        Assert.Equal("SplashScreen", Scene());
        Do("wait 0.2");
        Assert.Equal("MainMenu", Scene());
        Assert.True(Active("TutorialPopUp"));
        Assert.Equal("STAGE 1", Find<Text>("StageNumber").text);
    }

    [Fact]
    public void MainMenuShowsTheSavedStageLinksAchievementsCreditsAndQuitsOnEscapeTwice()
    {
        WriteSave(new PlayerGameData { stage = 3, stageProgress = 0.45f });
        Launch();
        Assert.Equal("STAGE 3", Find<Text>("StageNumber").text);
        Assert.Equal("45%", Find<Text>("StageProgress").text);
        Assert.Equal(0.45f, Find<Image>("StageProgressBar").fillAmount);
        Assert.Equal("MEDIUM", Find<Text>("AILevel").text);

        Do("click RefuseTutorial");
        Assert.False(Active("TutorialPopUp"));
        Assert.True(ReadSave().tutorialPlayed);

        // Printed gathers what the clicks write out: the five social links each print a line
        // starting with an http open, and achievements report none.
        string printed = Printed("click Twitter", "click Facebook", "click Tumblr", "click WaterFlame", "click YouTube", "click Achievements");
        Assert.Equal(5, printed.Split('\n').Count(line => line.StartsWith("(open http")));
        Assert.Contains("Achievements: none", printed);
        Do("click Credits");
        Assert.True(Active("CreditsPanel"));
        Do("click CloseCredits");
        Assert.False(Active("CreditsPanel"));

        // The first Escape does not quit; a second press 0.5 seconds later requests it.
        Do("key Escape", "wait 0.5");
        Assert.False(Engine.quitRequested);
        Do("key Escape");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void SettingsPauseSetTheVolumesMuteAndSaveOnClose()
    {
        Launch();
        Do("click SettingsButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("100", Find<Text>("MusicVolume").text);

        // Sliders use a 0–100 scale in their labels, while the audio source gets the value divided
        // by 100, so 40 becomes volume 0.4.
        Do("slide MusicSlider 40");
        AudioSource effects = GameObject.Find("AudioController").GetComponent<AudioSource>();
        Assert.Equal(0.4f, GameObject.Find("Music").GetComponent<AudioSource>().volume, 3);
        Assert.Equal("40", Find<Text>("MusicVolume").text);
        // Muting zeroes both the volume and its label; moving the slider afterwards, to 30 here,
        // unmutes and restores the icon.
        Do("click EffectsMute");
        Assert.Equal(0f, effects.volume);
        Assert.Equal("0", Find<Text>("EffectsVolume").text);
        Assert.Equal("mute_on", Find<Image>("EffectsMute").sprite.name);
        Do("slide EffectsSlider 30");
        Assert.Equal(0.3f, effects.volume, 3);
        Assert.Equal("mute_off", Find<Image>("EffectsMute").sprite.name);

        Do("click CloseSettings");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("SettingsPanel"));
        // Volumes are saved in slider units (40 and 30), not as 0–1 audio volumes.
        Assert.Equal(40f, ReadSave().musicVolume);
        Assert.Equal(30f, ReadSave().effectsVolume);
    }

    [Fact]
    public void CampaignLoadsTheStageMapWithItsEnvironmentPathsAndAILevel()
    {
        // Stage 6 with maps 10, 11 and 13 recorded as recent, so the chosen structure must be
        // outside those.
        WriteSave(new PlayerGameData { stage = 6, tutorialPlayed = true, selectedMaps = { 10, 11, 13 } });
        Launch();
        Do("click Campaign");
        Assert.Equal("LoadingScreen", Scene());
        Do("wait 0.04");
        Assert.InRange(Find<Slider>("LoadingSlider").value, 0.2f, 0.9f);
        Do("wait 0.1");
        Assert.Equal("GenerateMapGameScene", Scene());

        MapGenerator map = Find<MapGenerator>("MapGenerator");
        int structure = GameOver.currentStructure, environment = GameOver.currentEnvironment;
        Assert.Contains(map.stage_06_mapList, pair => pair[0] == structure && pair[1] == environment);
        Assert.DoesNotContain(structure, new[] { 10, 11, 13 });
        // The recent list keeps three entries: the oldest, 10, is dropped and the new structure is
        // appended.
        Assert.Equal(new[] { 11, 13, structure }, ReadSave().selectedMaps);
        Assert.True(map.nodeStructures[structure].activeInHierarchy);
        Assert.True(map.environments[environment].activeInHierarchy);
        Assert.Single(map.nodeStructures, s => s.activeSelf);
        Assert.Equal("lava_path", GameObject.Find("PlayerNode-NeutralNode1").GetComponent<SpriteRenderer>().sprite.name);

        AIController ai = Player("Red").GetComponent<AIController>();
        Assert.IsType<AI_Level03>(ai);
        // AI settings are indexed by stage minus one, so stage 6 reads aiList[5].
        Assert.Equal(map.aiList[5].minAttackTimer, ai.minAttackTimer);
        Assert.Equal(map.aiList[5].maxAttackTimer, ai.maxAttackTimer);
    }

    [Fact]
    public void CustomBattleSelectorsCycleResetAndStartTheChosenMap()
    {
        Launch();
        Do("click RefuseTutorial", "click CustomBattle");
        Text scenario = Find<Text>("Scenario"), nodes = Find<Text>("Nodes"), players = Find<Text>("Players");
        Assert.Equal("1v1", players.text);
        Do("click NodesNext", "click NodesNext");
        Assert.Equal("10 Nodes", nodes.text);
        // Changing the scenario resets the node count from 10 back to 7, and stepping back from 7
        // wraps to 11.
        Do("click ScenarioPrevious");
        Assert.Equal("Lava", scenario.text);
        Assert.Equal("7 Nodes", nodes.text);
        Do("click NodesPrevious");
        Assert.Equal("11 Nodes", nodes.text);
        // Changing the player count also resets the scenario, from Lava back to Forest.
        Do("click PlayersPrevious");
        Assert.Equal("FFA (4 players)", players.text);
        Assert.Equal("Forest", scenario.text);
        Do("click ScenarioNext", "click NodesNext", "click StartBattle", "wait 0.1");

        Assert.Equal("GenerateMapGameScene", Scene());
        MapGenerator map = Find<MapGenerator>("MapGenerator");
        Assert.True(map.environments[1].activeSelf);
        Assert.True(map.nodeStructures[1].activeSelf);
        // Only the chosen environment and structure may be active, and a custom battle puts no AI
        // on the Red player.
        Assert.Equal(2, map.environments.Count(e => e.activeSelf) + map.nodeStructures.Count(s => s.activeSelf));
        Assert.Null(Player("Red").GetComponent<AIController>());
    }
}
