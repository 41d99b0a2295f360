/*
 * Plays the tutorial from its first step to victory with clicks, drags and taps, checking the step
 * counter at each checkpoint. It also checks that leaving early returns to the menu and still lets
 * a campaign battle be won. One helper aims floor taps at a team's troops, and another repeats
 * commands until a step is reached.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    // A tap on the floor just beside the team's troops, so that the area covers them.
    static string Beside(int team)
    {
        // Averages troop positions and shifts the tap by 0.4 on z: troops at x 1 and 3, z 2 and 4
        // give "tap 2.00 3.40". The invariant culture keeps a decimal point in every locale.
        Vector3 sum = Troops(team).Aggregate(Vector3.zero, (s, t) => s + t.transform.position);
        Vector3 center = sum / Troops(team).Count;
        return string.Format(CultureInfo.InvariantCulture, "tap {0:0.00} {1:0.00}", center.x, center.z + 0.4f);
    }

    static void Until(TutorialController tutorial, int step, params string[] commands)
    {
        // Runs the batch at most six times, stopping once the step is reached, and overshooting
        // the step also fails the check.
        for (int i = 0; i < 6 && tutorial.currentStep < step; i++)
            Do(commands);
        Assert.Equal(step, tutorial.currentStep);
    }

    [Fact]
    public void AllThirtyThreeStepsLeadToVictoryThenTheTutorialIsRecorded()
    {
        Launch();
        Do("click PlayTutorial", "wait 0.1");
        TutorialController tutorial = Find<TutorialController>("Tutorial");
        Do("click NextStep", "click NextStep", "click NextStep", "click NextStep", "drag PlayerNode NeutralNode", "wait 5");
        Assert.Equal(6, tutorial.currentStep);
        Do("click NextStep", "click Regeneration", "tap PlayerNode");
        Assert.Equal(9, tutorial.currentStep);
        Do("click NextStep", "click NextStep", "click NextStep", "drag PlayerNode Tower", "wait 4");
        Assert.Equal(13, tutorial.currentStep);
        Do("click AttackBuff", Beside(1), "wait 4");
        Assert.Equal(16, tutorial.currentStep);
        Do("click NextStep", "wait 1", "click Fireball", Beside(2));
        Assert.Equal(20, tutorial.currentStep);
        Do("click NextStep");
        Until(tutorial, 22, "drag PlayerNode Tower RedNode1", "drag NeutralNode Tower RedNode1", "wait 8");
        Do("click NextStep", "wait 1.5", "click Freeze", Beside(2), "wait 3.5");
        Assert.Equal(28, tutorial.currentStep);
        Do("click Defense", "tap RedNode1", "wait 3");
        Assert.Equal(31, tutorial.currentStep);
        // The final assault on both red nodes must end on step 32 with a victory message.
        Until(tutorial, 32, "drag PlayerNode Tower RedNode1 RedNode2", "drag NeutralNode Tower RedNode1 RedNode2", "wait 16");
        Assert.StartsWith("Victory!", Find<Text>("TutorialText").text);

        Do("click NextStep", "wait 0.1");
        Assert.Equal("MainMenu", Scene());
        Assert.True(ReadSave().tutorialPlayed);
        Assert.False(Active("TutorialPopUp"));
        Assert.False(GameController.playingTutorial);
    }

    [Fact]
    public void LeavingTheTutorialEarlyLetsTheNextCampaignBattleBeWon()
    {
        Launch();
        Do("click PlayTutorial", "wait 0.5", "click BackButton", "wait 0.1");
        Assert.Equal("MainMenu", Scene());
        // After the early exit, taking the AI node must end the campaign battle in victory.
        Do("click Campaign", "wait 0.2");
        Node("AINode").TakeDamage(100f, 1);
        Do("wait 1.6");
        Assert.True(Active("GameOverUI"));
        Assert.Equal("victory", Find<Image>("GameOverImage").sprite.name);
    }
}
