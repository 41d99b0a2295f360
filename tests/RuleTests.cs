/*
 * Checks game rules on running battles. It covers stage progress after wins and losses, the
 * recent-maps window, when victory is allowed, damage, conquest and troop sending, valid routes
 * and spell targets, and the ad choices on defeat.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class RuleTests : GameTest
{
    [Theory]
    [InlineData(1, 0.9f, true, 2, 0f)]
    [InlineData(3, 0.05f, false, 2, 0.77f)]
    [InlineData(1, 0.05f, false, 1, 0f)]
    [InlineData(8, 0.97f, true, 8, 1f)]
    public void StageProgressPromotesDemotesFloorsAtStageOneAndEndsTheCampaign(int stage, float progress, bool victory, int newStage, float newProgress)
    {
        Campaign(stage);
        PlayerGameData.current.stageProgress = progress;
        GameOver gameOver = Find<GameOver>("GameController");
        if (victory)
            gameOver.Victory();
        else
            gameOver.DefeatEffects();

        PlayerGameData saved = ReadSave();
        Assert.Equal(newStage, saved.stage);
        Assert.Equal(newProgress, saved.stageProgress, 3);
        Dictionary<string, double> achievements = ((PlayGamesPlatform)Social.Active).achievements;
        // Only a win unlocks an achievement, keyed by the stage played, at 100 percent.
        if (victory)
            Assert.Equal(100.0, achievements["ACHIEVEMENT_ID_STAGE_" + stage]);
        else
            Assert.Empty(achievements);
        // Only finishing stage 8 marks the game completed and shows the end screen.
        Assert.Equal(stage == 8, saved.gameCompleted);
        Assert.Equal(stage == 8, Active("EndGameUI"));
    }

    [Fact]
    public void MapsNeverRepeatTheLastThreePlayedAndTheListKeepsThree()
    {
        Launch();
        Do("click RefuseTutorial");
        List<int> played = new List<int>();
        for (int battle = 0; battle < 8; battle++)
        {
            Do("click Campaign", "wait 0.2");
            Assert.DoesNotContain(GameOver.currentStructure, played);
            played.Add(GameOver.currentStructure);
            // The save keeps the last three structures played, oldest first, and no battle may
            // pick one of them.
            if (played.Count > 3)
                played.RemoveAt(0);
            Assert.Equal(played, PlayerGameData.current.selectedMaps);
            Find<GameOver>("GameController").BackToMenu();
            Do("wait 0.1");
        }
    }

    [Fact]
    public void NoVictoryWhileAnAIHoldsANodeNorInTheTutorial()
    {
        Campaign();
        // The AI still holds a node at the start, so even two seconds after a victory check no
        // game-over screen may appear.
        Find<GameController>("GameController").CheckVictory();
        Do("wait 2");
        Assert.False(Active("GameOverUI"));

        Launch();
        Do("click PlayTutorial", "wait 0.1", "click NextStep", "click NextStep", "click NextStep", "click NextStep");
        // In the tutorial, even leaving Red with no nodes must not end the battle.
        Node("RedNode1").TakeDamage(100f, 1);
        Node("RedNode2").TakeDamage(100f, 1);
        Assert.Equal(0, Player("Red").nNodes);
        Do("wait 2");
        Assert.False(Active("GameOverUI"));
    }

    [Fact]
    public void DefenceDividesDamageConquestCarriesStrengthOverAndSendingTakesAnAmountOrHalf()
    {
        Campaign();
        NodeController tower = Node("Tower");
        tower.defensiveValue = 2f;
        // With defensiveValue 2, 4 damage leaves strength 6. A further 14 hands the tower to
        // player 1 with 0.5 left, restyled with Blue's tower sprites.
        tower.TakeDamage(4f, 1);
        Assert.Equal(6f, tower.currentStrength);
        tower.TakeDamage(14f, 1);
        Assert.Equal(1, tower.player);
        Assert.Equal(0.5f, tower.currentStrength);
        Assert.Equal("tower_Blue", tower.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(Player("Blue").playerTowers, tower.GetComponentInChildren<TowerController>().towerSprites);
        Assert.Equal(2, Player("Blue").nNodes);

        NodeController home = Node("PlayerNode"), neutral = Node("NeutralNode1");
        List<GameObject> route = new List<GameObject> { home.gameObject, neutral.gameObject };
        // Sending 3 leaves 17. An amount of 0 sends half, rounded down: 8 more troops, 11 in all,
        // leaving 9, and those 8 count as attacking the neutral node.
        home.SendTroops(route, 3);
        Assert.Equal(3, Troops(1).Count);
        Assert.Equal(17f, home.currentStrength, 1);
        home.SendTroops(route, 0);
        Assert.Equal(11, Troops(1).Count);
        Assert.Equal(9f, home.currentStrength, 1);
        Assert.True(neutral.underAttack);
        Assert.Equal(8f, neutral.attackingEnemies);
    }

    [Fact]
    public void RoutesRunFromOwnNodesToAdjacentOnesAndDraggingBackTrimsThem()
    {
        Campaign();
        // Only the last drag sends troops: 10 of them, each with a one-step route to the neutral
        // node's slot.
        Do("drag PlayerNode AINode", "drag NeutralNode1 PlayerNode", "drag PlayerNode NeutralNode1 Tower");
        Assert.Equal(10, Troops(1).Count);
        Assert.All(Troops(1), t => Assert.Equal("NeutralNode1Slot", t.targetNode.name));
        Assert.All(Troops(1), t => Assert.Single(t.route));

        // Dragging out and back to the start cancels the route, while ending back on the neutral
        // node trims it there and removes the route line.
        Do("wait 5", "drag PlayerNode Tower PlayerNode");
        Assert.Empty(Troops(1));
        Do("drag PlayerNode NeutralNode1 Tower PlayerNode NeutralNode1");
        Assert.NotEmpty(Troops(1));
        Assert.All(Troops(1), t => Assert.Equal("NeutralNode1Slot", t.targetNode.name));
        Assert.False(Active("RouteLine(Clone)"));
    }

    [Fact]
    public void NodeSpellsOnlyTakeOwnNonTowerNodesAndFloorSpellsOnlyTheFloor()
    {
        Campaign();
        ManaController mana = Player("Blue").GetComponent<ManaController>();
        mana.currentMana = 10f;
        // The conquered tower is now Blue's own, so Regeneration taps on it and on the AI node are
        // both refused.
        Node("Tower").TakeDamage(100f, 1);
        Do("click Regeneration", "tap Tower", "tap AINode");
        Assert.Equal("Regeneration", SpellCaster.spellBeingCast.spellName);
        Do("click Fireball", "tap PlayerNode");
        Assert.Equal("Fireball", SpellCaster.spellBeingCast.spellName);
        Assert.False(Active("RegenerationHighlight"));
        Assert.Equal(10f, mana.currentMana, 1);
        // A floor tap casts the Fireball and clears the pending spell, and mana falling from 10 to
        // 2 shows a cost of 8.
        Do("tap 0 -2");
        Assert.Null(SpellCaster.spellBeingCast);
        Assert.Equal(2f, mana.currentMana, 1);
    }

    [Fact]
    public void SkippedOrFailedAdsChangeNothingAndDecliningShowsTheDefeat()
    {
        Campaign(2);
        PlayerGameData.current.stageProgress = 0.5f;
        Node("PlayerNode").TakeDamage(100f, 2);
        Do("wait 1.6");
        Button watch = Find<Button>("WatchAd"), retry = Find<Button>("Retry"), surrender = Find<Button>("Surrender");
        // Neither a skipped nor a failed ad grants the retry or marks the video watched.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.nextResult = result;
            Do("click WatchAd");
            Assert.True(watch.interactable && !retry.interactable && surrender.interactable);
            Assert.False(Find<AdManager>("GameController").videoWatched);
        }

        GameOver.retrying = true;
        Do("click Surrender");
        Assert.False(GameOver.retrying);
        Assert.False(Active("AdPanel"));
        Assert.Equal("defeat", Find<Image>("GameOverImage").sprite.name);
        // Surrendering applies the defeat penalty, so progress drops from 0.5 to 0.45.
        Assert.Equal(0.45f, ReadSave().stageProgress, 3);
        Do("click BackToMenu", "wait 0.1");
        Assert.Equal("MainMenu", Scene());
    }
}
