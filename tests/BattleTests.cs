/*
 * Plays campaign battles and checks their outcome, each test starting one with Campaign, driving
 * it with text commands passed to Do (drag, click, tap, wait) and then reading node, troop, mana,
 * UI and save state. Some steps skip the input path and call game methods such as SendTroops,
 * TakeDamage or castSpell directly, or overwrite fields like currentMana and strength, to reach a
 * case in fewer frames. Loops of short waits poll for an event up to a fixed number of steps, so a
 * missed event fails an assertion instead of hanging.
 */
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
    [Fact]
    public void DraggedTroopsTakeANodeRelayThroughOwnNodesAndNodesRegenerateToTheirMax()
    {
        Campaign();
        NodeController home = Node("PlayerNode"), neutral = Node("NeutralNode1");
        Do("drag PlayerNode NeutralNode1");
        Assert.Equal(10, Troops(1).Count);
        Assert.Equal(10f, home.currentStrength, 0);

        Do("wait 5");
        Assert.Equal(1, neutral.player);
        Assert.Equal("node_Blue", neutral.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(2, Player("Blue").nNodes);
        Assert.InRange(neutral.currentStrength, 5f, 7f);

        float homeBefore = home.currentStrength;
        // A three-node drag through PlayerNode: the troops must move on toward TowerSlot, and home
        // may gain at most 2 in 4.5 s, so passing troops do not join its garrison.
        Do("drag NeutralNode1 PlayerNode Tower", "wait 4.5");
        Assert.Contains(Troops(1), t => t.targetNode.name == "TowerSlot");
        Assert.InRange(home.currentStrength - homeBefore, 0f, 2f);

        // Set just under the cap, so one second of regeneration must stop at 30 rather than
        // overshoot.
        home.currentStrength = 29.9f;
        Do("wait 1");
        Assert.Equal(30f, home.currentStrength);
    }

    [Fact]
    public void TowerShootsAndTurnsToEnemiesAndEnemyTroopsThatMeetFight()
    {
        Campaign();
        NodeController home = Node("PlayerNode"), ai = Node("AINode");
        // Red's troops are sent by a direct call rather than an AI decision, so enemies are sure
        // to come within the tower's reach.
        ai.SendTroops(new List<GameObject> { ai.gameObject, home.gameObject }, 10);
        // Polls in 0.02 s steps, at most 200 of them (4 s), until a projectile exists.
        for (int i = 0; i < 200 && !Active("Projectile(Clone)"); i++)
            Do("wait 0.02");
        SpriteRenderer tower = Node("Tower").GetComponent<SpriteRenderer>();
        // The sprite name and flipX are what show the tower turned toward the Red troops.
        Assert.Equal("tower_Neutral_6", tower.sprite.name);
        Assert.True(tower.flipX);
        Assert.True(Active("Projectile(Clone)"));

        // Blue troops then head for the tower; the loop polls up to 150 steps of 0.02 s (3 s) for
        // troops of either team whose Animator has Attacking set.
        Do("wait 3.5", "drag PlayerNode Tower");
        List<TroopsController> fighters = new List<TroopsController>();
        for (int i = 0; i < 150 && fighters.Count == 0; i++)
        {
            Do("wait 0.02");
            fighters = Troops(1).Concat(Troops(2)).Where(t => t.GetComponent<Animator>().GetBool("Attacking")).ToList();
        }
        Assert.Contains(fighters, t => t.team == 1);
        Assert.Contains(fighters, t => t.team == 2);
        Do("wait 3");
        // The list was taken before the wait, so this checks that a troop caught fighting is gone
        // three seconds later.
        Assert.Contains(fighters, t => t == null);
        Assert.True(Troops(2).Count < 10);
    }

    [Fact]
    public void TowerDropsATargetThatLeavesItsRangeAlive()
    {
        Campaign();
        // Red's AI is off, so the single troop sent below is the only Red troop.
        Player("Red").GetComponent<AIController>().enabled = false;
        NodeController home = Node("PlayerNode"), ai = Node("AINode");
        ai.SendTroops(new List<GameObject> { ai.gameObject, home.gameObject }, 1);
        TroopsController troop = Troops(2)[0];
        // With strength 100 the troop survives the tower's fire and can leave its range alive.
        troop.strength = 100f;
        // Waits until the troop passes x = -2.2, capped at 1000 steps of 0.02 s (20 s).
        for (int i = 0; i < 1000 && troop.transform.position.x > -2.2f; i++)
            Do("wait 0.02");
        // Proves the tower did hit the troop before it left range.
        Assert.True(troop.strength < 100f);
        // For 1.2 s (60 steps) no projectile may exist at any step, so the tower has stopped
        // firing at the escaped target.
        for (int i = 0; i < 60; i++)
        {
            Do("wait 0.02");
            Assert.False(Active("Projectile(Clone)"));
        }
    }

    [Fact]
    public void NodeSpellsBuffOwnNodesForTheirDurationAndSpendMana()
    {
        Campaign();
        ManaController mana = Player("Blue").GetComponent<ManaController>();
        // Blue starts short of Fireball's cost, so the cast is refused with a message that is gone
        // a second later.
        Do("click Fireball");
        Assert.True(Active("NotEnoughMana"));
        Assert.Null(SpellCaster.spellBeingCast);
        Do("wait 1");
        Assert.False(Active("NotEnoughMana"));

        Do("click Regeneration");
        Assert.True(Active("RegenerationHighlight"));
        // A second click on the selected spell cancels it and takes the input controller out of
        // casting mode.
        Do("click Regeneration");
        Assert.Null(SpellCaster.spellBeingCast);
        Assert.False(Find<InputControllerSpell>("InputController").casting);

        float before = mana.currentMana;
        Do("click Regeneration", "tap PlayerNode");
        NodeController home = Node("PlayerNode");
        // Regeneration lifts regenRate from 0.4 to 1.2 for 10 s and costs 4 mana.
        Assert.Equal(1.2f, home.regenRate);
        Assert.True(Active("RegenEffect(Clone)"));
        Assert.Equal(before - 4f, mana.currentMana, 1);
        // The cast is also sent to analytics as a design event naming the spell and stage.
        Assert.Contains(GameAnalytics.events, e => e.StartsWith("design Spell:Regeneration:Stage 1:"));
        Do("wait 10");
        Assert.Equal(0.4f, home.regenRate);
        Assert.False(Active("RegenEffect(Clone)"));

        mana.currentMana = 10f;
        Do("click Defense", "tap PlayerNode");
        // Defense doubles defensiveValue from 1 to 2 for 10 s.
        Assert.Equal(2f, home.defensiveValue);
        Do("wait 10");
        Assert.Equal(1f, home.defensiveValue);
    }

    [Fact]
    public void AreaSpellsOnTheFloorBuffAlliesAndBurnAndFreezeEnemies()
    {
        Campaign();
        ManaController mana = Player("Blue").GetComponent<ManaController>();
        mana.currentMana = 10f;
        Do("drag PlayerNode NeutralNode1", "click AttackBuff", "tap -3 1");
        // AttackBuff costs 6 here: 10 drops to 4.
        Assert.Equal(4f, mana.currentMana, 1);
        Do("wait 0.5");
        Assert.All(Troops(1), t => Assert.Equal(2f, t.attackValue));

        NodeController ai = Node("AINode");
        // Red troops are walking toward NeutralNode2 when Freeze lands.
        ai.SendTroops(new List<GameObject> { ai.gameObject, Node("NeutralNode2").gameObject }, 8);
        mana.currentMana = 10f;
        Do("wait 0.5", "click Freeze", "tap 3.2 0.9", "wait 0.1");
        // Frozen troops crawl at speed 0.1 and are back to 0.6 four seconds later.
        Assert.All(Troops(2), t => Assert.True(t.frozen && t.speed == 0.1f));
        Do("wait 4");
        Assert.All(Troops(2), t => Assert.True(!t.frozen && t.speed == 0.6f));

        mana.currentMana = 10f;
        Vector3 red = Troops(2)[0].transform.position;
        // The tap is aimed 0.3 past the first Red troop's z with two decimals; the whole group
        // must burn, and the mana drop from 10 to 2 is Fireball's cost.
        Do("click Fireball", $"tap {red.x:0.00} {red.z + 0.3f:0.00}", "wait 0.1");
        Assert.Empty(Troops(2));
        Assert.Equal(2f, mana.currentMana, 1);

        // Cast on an object, as a computer player would: the area lands where the object stands.
        GameObject neutral = Node("NeutralNode1").gameObject;
        // Each spell after the first two is cast by team 2 on the node with full mana; only x and
        // z of the area are compared, not height.
        foreach (Spell spell in SpellCaster.spells.Skip(2))
        {
            Player("Red").GetComponent<ManaController>().currentMana = 10f;
            spell.castSpell(neutral, 2);
            // FindLast takes the last matching area in ActiveObjects, as earlier casts may leave
            // areas of the same name active.
            Vector3 area = Engine.ActiveObjects().FindLast(g => g.name == spell.spellName + "Area(Clone)").transform.position;
            Assert.Equal((neutral.transform.position.x, neutral.transform.position.z), (area.x, area.z));
        }
    }

    [Fact]
    public void EachAILevelTakesNodesAndFromLevelTwoCastsSpells()
    {
        // Stage 1 gets the level-one AI, which must hold more than its start node after 20 s.
        Campaign(1);
        Do("wait 20");
        Assert.IsType<AI_Level01>(Player("Red").GetComponent<AIController>());
        Assert.True(Player("Red").nNodes > 1);

        // Campaign may run again in the same test, since it relaunches from the splash screen.
        Campaign(3);
        AIController ai = Player("Red").GetComponent<AIController>();
        Assert.IsType<AI_Level02>(ai);
        ManaController mana = Player("Red").GetComponent<ManaController>();
        // Waits up to 20 s, a second at a time, until Red has spent its mana below 1.
        for (int i = 0; i < 20 && mana.currentMana >= 1f; i++)
            Do("wait 1");
        Assert.True(mana.currentMana < 1f);
        // A Red node with regenRate 1.2 is the trace left by a Regeneration cast.
        Assert.Contains(Find<GameController>("GameController").nodeControllerList, n => n.player == 2 && n.regenRate == 1.2f);
        Assert.True(Player("Red").nNodes > 1);
    }

    [Fact]
    public void VictoryRaisesProgressAndDefeatOffersTheAdThenRetriesTheSameMap()
    {
        Campaign(1);
        // 100 damage credited to team 1 ends the battle in Blue's favour.
        Node("AINode").TakeDamage(100f, 1);
        Do("wait 1.6");
        Assert.True(Active("GameOverUI"));
        Assert.Equal("victory", Find<Image>("GameOverImage").sprite.name);
        // Winning stage 1 saves stageProgress 0.2, shown as 20% on the progress text three seconds
        // later.
        Assert.Equal(0.2f, ReadSave().stageProgress);
        Assert.Equal("STAGE 1", Find<Text>("GameOverStage").text);
        Do("wait 3");
        Assert.Equal("20%", Find<Text>("Progress").text);
        Assert.Contains("progression Complete Stage 1 " + PlayerGameData.current.playerName, GameAnalytics.events);

        Do("click BackToMenu", "click Campaign", "wait 0.2");
        // Kept to check below that the retry rebuilds the same map.
        int structure = GameOver.currentStructure, environment = GameOver.currentEnvironment;
        Node("PlayerNode").TakeDamage(100f, 2);
        Do("wait 1.6");
        Assert.True(Active("AdPanel"));
        // A timeScale of 0 shows the game is paused while the ad panel is up.
        Assert.Equal(0f, Time.timeScale);
        // Retry before the ad keeps the Retry button on screen; after WatchAd the same click loads
        // the map scene.
        Do("click Retry");
        Assert.True(Active("Retry"));
        Do("click WatchAd", "click Retry", "wait 0.1");
        Assert.Equal("GenerateMapGameScene", Scene());
        Assert.Equal(structure, GameOver.currentStructure);
        Assert.Equal(environment, GameOver.currentEnvironment);
        // The kept structure index must point at the active entry of nodeStructures.
        Assert.True(Find<MapGenerator>("MapGenerator").nodeStructures[structure].activeSelf);
    }
}
