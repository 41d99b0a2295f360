/*
 * Runs a scripted tutorial as a numbered step machine. NextTutorialStep increments currentStep and
 * applies that step's setup: text, pointer arrows, which spells and input are enabled, and the
 * time scale. Each step then advances from the next-step button, from Update polling a completion
 * condition, or from a timed coroutine. Update watches player1's node count and
 * SpellCaster.spellBeingCast, so selecting a highlighted spell and then casting it each count as a
 * step. Step 33 marks the tutorial as played, saves and loads the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {
    /// <summary>
    /// Looked up by object name in Start.
    /// </summary>
    GameController gameController; 
    /// <summary>
    /// Taken from gameController.players at index 1; Update compares its nNodes against 2, 3, 4 and
    /// 5.
    /// </summary>
    Player player1;

    /// <summary>
    /// Toggled with SetActive; it stays inactive while the player should only read text or pick a
    /// spell button.
    /// </summary>
    public GameObject inputController;
    /// <summary>
    /// Parent of the spell buttons, which the steps address by child index: 0 regeneration, 1
    /// defense, 2 attack buff, 3 fireball, 4 freeze. Each child needs a Button and a Spell
    /// component, and its own child at index 1 must carry an Image.
    /// </summary>
    public GameObject skillsButtons;
    public Text tutorialText;
    /// <summary>
    /// Visible on steps that wait for the player to read and continue; hidden while an Update
    /// condition or a timed coroutine advances the step.
    /// </summary>
    public GameObject nextStepButton;
    /// <summary>
    /// Update polls its currentStrength at step 12; the two red nodes send and receive the scripted
    /// enemy waves.
    /// </summary>
    public NodeController towerNode;
    public NodeController redFirstNode;
    public NodeController redSecondNode;

    /// <summary>
    /// Pointer objects, each shown during the steps where its button, cast target or node is the
    /// one to use, and hidden when that step completes.
    /// </summary>
    public GameObject regenButtonArrow;
    public GameObject defenseButtonArrow;
    public GameObject attackButtonArrow;
    public GameObject fireballButtonArrow;
    public GameObject freezeButtonArrow;
    public GameObject regenCastArrow;
    public GameObject attackCastArrow;
    public GameObject fireballCastArrow;
    public GameObject freezeCastArrow;
    public GameObject defenseCastArrow;
    public GameObject conquerTowerArrow;
    public GameObject conquerFirstRedArrow;
    public GameObject conquerSecondRedArrow;
    public GameObject firstDragStepArrow;

    
    /// <summary>
    /// Starts at 0. The first call from Start moves it to 1, and each later call moves it by one,
    /// so steps only run in order.
    /// </summary>
    public int currentStep;
	// Use this for initialization
	void Start () {
        // This static flag is cleared when the tutorial is left, at step 33 or by the back button.
        GameController.playingTutorial = true;
        // GameObject.Find returns null when no object named GameController exists, and
        // GetComponent then throws.
        gameController = GameObject.Find("GameController").GetComponent<GameController>();
        player1 = gameController.players[1];
        // Runs step 1 at once, so the tutorial starts paused with input and spells locked.
        NextTutorialStep();
	}

    /// <summary>
    /// Polls the completion conditions of steps that wait on the player. Update keeps running while
    /// Time.timeScale is 0, so the paused spell-selection steps can still advance.
    /// </summary>
    void Update()
    {
        switch(currentStep)
        {
            // Step 5 waits for player1 to own a second node; steps 15, 21 and 31 use 3, 4 and 5 in
            // the same way.
            case 5:
                if (player1.nNodes == 2)
                    NextTutorialStep();
                break;
            // Spell steps come in pairs. The selection step (7, 13, 18, 24 or 28) advances when
            // spellBeingCast is the highlighted child's Spell, and the step after it advances once
            // spellBeingCast is back to null. The null test comes first so Equals is never called
            // on null.
            case 7:
                if(SpellCaster.spellBeingCast != null && SpellCaster.spellBeingCast.Equals(skillsButtons.transform.GetChild(0).GetComponent<Spell>()))
                    NextTutorialStep();
                break;
            case 8:
                if (SpellCaster.spellBeingCast == null)
                    NextTutorialStep();
                break;
            // Advances once tower strength falls below 6, for example from 6 to 5; step 13 then
            // pauses play to introduce the attack buff.
            case 12:
                if(towerNode.currentStrength < 6)
                    NextTutorialStep();
                break;
            case 13:
                if (SpellCaster.spellBeingCast != null && SpellCaster.spellBeingCast.Equals(skillsButtons.transform.GetChild(2).GetComponent<Spell>()))
                    NextTutorialStep();
                break;
            case 14:
                if (SpellCaster.spellBeingCast == null)
                    NextTutorialStep();
                break;
            case 15:
                if (player1.nNodes == 3)
                    NextTutorialStep();
                break;
            case 18:
                if (SpellCaster.spellBeingCast != null && SpellCaster.spellBeingCast.Equals(skillsButtons.transform.GetChild(3).GetComponent<Spell>()))
                    NextTutorialStep();
                break;
            case 19:
                if (SpellCaster.spellBeingCast == null)
                    NextTutorialStep();
                break;
            case 21:
                if (player1.nNodes == 4)
                    NextTutorialStep();
                break;
            case 24:
                if (SpellCaster.spellBeingCast != null && SpellCaster.spellBeingCast.Equals(skillsButtons.transform.GetChild(4).GetComponent<Spell>()))
                    NextTutorialStep();
                break;
            case 25:
                if (SpellCaster.spellBeingCast == null)
                    NextTutorialStep();
                break;
            case 28:
                if (SpellCaster.spellBeingCast != null && SpellCaster.spellBeingCast.Equals(skillsButtons.transform.GetChild(1).GetComponent<Spell>()))
                    NextTutorialStep();
                break;
            case 29:
                if (SpellCaster.spellBeingCast == null)
                    NextTutorialStep();
                break;
            case 31:
                if (player1.nNodes == 5)
                    NextTutorialStep();
                break;
        }
    }

    /// <summary>
    /// Advances one step and applies its setup. Start, Update's checks and WaitForNextStep call it;
    /// it is also public, and steps that show nextStepButton rely on an outside call.
    /// </summary>
    public void NextTutorialStep()
    {
        currentStep++;
        // Steps not listed here, such as 34 and beyond, only change the counter.
        switch(currentStep)
        {
            // Freezes time and locks input and every spell; steps 2 to 4 only change the text.
            case 1:
                inputController.SetActive(false);
                EnableAllSpells(false);
                Time.timeScale = 0;
                tutorialText.text = "Welcome to the Node Wars tutorial!\nIn this game, you have to defeat all your enemies to achieve victory.\nYou need to conquer every enemy node for that!";
                break;
            case 2:
                tutorialText.text = "I have a lot to teach you. Step by step.\nCan you see that Blue Node? That's you!\nYou have 30 soldiers! What an impressive army.";
                break;
            case 3:
                tutorialText.text = "Your nodes will produce troops at a constant rate, up to a <color=red>maximum of 30</color>.\nSo that node is already full! Let's make some room for new recruits.";
                break;
            case 4:
                Time.timeScale = 0;
                tutorialText.text = "Let's start by taking that Neutral node.";
                break;
            case 5:
                // Unpauses and re-enables input so the player can drag; Update advances once
                // player1 owns two nodes.
                inputController.SetActive(true);
                Time.timeScale = 1;
                nextStepButton.SetActive(false);
                firstDragStepArrow.SetActive(true);

                tutorialText.text = "You can send troops by selecting your allied node and <color=red>dragging to the enemy node.</color>\nHalf the troops stored in the node will be sent.\nTry it!";
                break;
            case 6:
                // Pausing here also freezes any troops still on the move until time resumes.
                inputController.SetActive(false);
                Time.timeScale = 0;
                firstDragStepArrow.SetActive(false);
                tutorialText.text = "Well done!\nBut we need more troops! Let's see how to use spells:";
                nextStepButton.SetActive(true);
                break;
            case 7:
                // Only the regeneration button becomes usable; time stays paused while Update
                // waits for it to be selected.
                EnableSpell(true, 0);
                tutorialText.text = "Select the <color=red>Regeneration Buff</color> spell in the spells panel, at your left.";
                regenButtonArrow.SetActive(true);
                nextStepButton.SetActive(false);
                
                break;
            case 8:
                // Re-enables input so a node can be picked as the cast target, and greys out the
                // regeneration button once it has been chosen.
                inputController.SetActive(true);
                regenButtonArrow.SetActive(false);
                regenCastArrow.SetActive(true);
                tutorialText.text = "Well done! Now select an allied node to increase its troops production";
                EnableSpell(false, 0);
                break;
            case 9:
                inputController.SetActive(false);
                // Reached when spellBeingCast clears; time resumes and the player continues with
                // the button.
                Time.timeScale = 1;
                regenCastArrow.SetActive(false);
                tutorialText.text = "Good! Now this node will have an <color=red>increased production</color> for some seconds.";
                nextStepButton.SetActive(true);
                break;
            case 10:
                conquerTowerArrow.SetActive(true);
                tutorialText.text = "As you can see, the next node is a special node: a Tower.";
                break;
            case 11:
                tutorialText.text = "<color=red>Towers don't produce troops</color>, but they will attack any enemy that enters its attack range.";
                break;
            case 12:
                inputController.SetActive(true);
                // Regeneration is offered again as an optional top-up; Update moves on as soon as
                // the tower drops below 6.
                EnableSpell(true, 0);
                tutorialText.text = "You should have enough troops now. If you don't, remember you can use the spell to increase production.\nAttack!";
                nextStepButton.SetActive(false);
                break;
            case 13:
                // Clears any leftover selection so step 13's check needs a fresh pick of the
                // attack buff. Mana is raised to 8 when it is lower and never reduced.
                SpellCaster.spellBeingCast = null;
                Time.timeScale = 0;
                EnableSpell(false, 0);
                EnableSpell(true, 2);
                attackButtonArrow.SetActive(true);
                conquerTowerArrow.SetActive(false);
                tutorialText.text = "Wait! It'll be easier if we use the <color=red>Attack Buff</color> spell!\nSelect it in the panel.";
                if (player1.GetComponent<ManaController>().currentMana < 8)
                    player1.GetComponent<ManaController>().currentMana = 8;
                break;
            case 14:
                inputController.SetActive(true);
                attackButtonArrow.SetActive(false);
                attackCastArrow.SetActive(true);

                tutorialText.text = "Well done! Now select the area where your troops are.\nThat will <color=red>increase their attack value</color>!";
                EnableSpell(false, 2);
                break;
            case 15:
                // Resumes time; Update waits for player1 to own three nodes.
                Time.timeScale = 1;
                attackCastArrow.SetActive(false);
                tutorialText.text = "Fight!";
                break;
            case 16:
                Time.timeScale = 0;
                tutorialText.text = "Well done! Now that Tower is yours!\nAre you ready to face Red?";
                nextStepButton.SetActive(true);
                break;
            case 17:
                Time.timeScale = 1;
                // Scripted counterattack: two sends from redFirstNode along a route ending at the
                // tower, then a one-second timer reaches step 18 while time runs at scale 1.
                List<GameObject> redRoute = new List<GameObject>();
                redRoute.Add(redFirstNode.gameObject);
                redRoute.Add(towerNode.gameObject);

                redFirstNode.SendTroops(redRoute, 0);
                redFirstNode.SendTroops(redRoute, 0);

                tutorialText.text = "Wait! They're attacking us!";
                nextStepButton.SetActive(false);
                StartCoroutine(WaitForNextStep(1));
                break;
            case 18:
                // Same pattern as step 13, for the fireball at child 3, again topping mana up to
                // at least 8.
                SpellCaster.spellBeingCast = null;
                Time.timeScale = 0;
                EnableSpell(true, 3);
                fireballButtonArrow.SetActive(true);
                tutorialText.text = "We cannot use spells on the Tower, but we can kill them with a <color=red>Fireball</color>!\nSelect the Fireball spell";
                if (player1.GetComponent<ManaController>().currentMana < 8)
                    player1.GetComponent<ManaController>().currentMana = 8;
                nextStepButton.SetActive(false);
                break;
            case 19:
                // Play runs at half speed while the fireball is aimed; Update advances when the
                // cast clears.
                Time.timeScale = 0.5f;
                inputController.SetActive(true);
                fireballButtonArrow.SetActive(false);
                fireballCastArrow.SetActive(true);
                tutorialText.text = "Now DESTROY THEEEM!.";
                EnableSpell(false, 3);
                break;
            case 20:
                Time.timeScale = 0;
                fireballCastArrow.SetActive(false);
                tutorialText.text = "I have to show you one last thing: you can bring your units from the rear directly to the front line!\nJust <color=red>draw a route</color> through your allied nodes.";
                nextStepButton.SetActive(true);
                break;
            case 21:
                Time.timeScale = 1;
                // Enables every spell, then disables children 1 and 4, which leaves regeneration,
                // attack buff and fireball; Update waits for a fourth node.
                EnableAllSpells(true);
                EnableSpell(false, 1);
                EnableSpell(false, 4);
                conquerFirstRedArrow.SetActive(true);
                tutorialText.text = "Time for a counter attack. Take that red node.\nShow them who rules these lands.";
                nextStepButton.SetActive(false);
                break;
            case 22:
                // Locks input and spells for the message; step 23 follows from the button.
                Time.timeScale = 0;
                inputController.SetActive(false);
                EnableAllSpells(false);
                conquerFirstRedArrow.SetActive(false);
                tutorialText.text = "Good job. No one can defeat the Blue Army!";
                nextStepButton.SetActive(true);
                break;
            case 23:
                Time.timeScale = 1;
                // One send from redSecondNode toward redFirstNode, then step 24 after 1.5 seconds
                // of scaled time.
                List<GameObject> redRoute2 = new List<GameObject>();
                redRoute2.Add(redSecondNode.gameObject);
                redRoute2.Add(redFirstNode.gameObject);

                redSecondNode.SendTroops(redRoute2, 0);


                nextStepButton.SetActive(false);
                StartCoroutine(WaitForNextStep(1.5f));
                break;

            case 24:
                // Freeze, at child 4, follows the select-then-cast pattern with mana topped up to
                // at least 4; nextStepButton is already hidden from step 23.
                SpellCaster.spellBeingCast = null;
                Time.timeScale = 0;
                EnableSpell(true, 4);
                if (player1.GetComponent<ManaController>().currentMana < 4)
                    player1.GetComponent<ManaController>().currentMana = 4;
                freezeButtonArrow.SetActive(true);
                tutorialText.text = "Another attack? Let's show them! Select the <color=red>Freeze</color> spell. Let's get us some extra time for our army to arrive.";
                break;
            case 25:
                inputController.SetActive(true);
                freezeButtonArrow.SetActive(false);
                freezeCastArrow.SetActive(true);
                tutorialText.text = "Well done! Now select the area you want to freeze!";
                EnableSpell(false, 4);
                break;
            case 26:
                // Input locks while time runs; after 1.5 seconds step 27 launches the main wave.
                Time.timeScale = 1;
                inputController.SetActive(false);
                freezeCastArrow.SetActive(false);
                tutorialText.text = "Yes! Now we won us some extra time to grow a better defense.";
                StartCoroutine(WaitForNextStep(1.5f));
                break;
            case 27:
                // Four sends along the same route, then two seconds at scale 1, inherited from
                // step 26, before step 28.
                List<GameObject> redRoute3 = new List<GameObject>();
                redRoute3.Add(redSecondNode.gameObject);
                redRoute3.Add(redFirstNode.gameObject);

                redSecondNode.SendTroops(redRoute3, 0);
                redSecondNode.SendTroops(redRoute3, 0);
                redSecondNode.SendTroops(redRoute3, 0);
                redSecondNode.SendTroops(redRoute3, 0);

                
                freezeCastArrow.SetActive(false);

                StartCoroutine(WaitForNextStep(2));
                break;
            case 28:
                // Defense, at child 1, follows the same pattern with mana topped up to at least 4.
                SpellCaster.spellBeingCast = null;
                Time.timeScale = 0;
                EnableSpell(true, 1);
                if (player1.GetComponent<ManaController>().currentMana < 4)
                    player1.GetComponent<ManaController>().currentMana = 4;
                defenseButtonArrow.SetActive(true);
                tutorialText.text = "They're coming at us with everything they've got! Let's use the <color=red>Defense</color> skill. Select it in the panel.";
                
                break;
            case 29:
                inputController.SetActive(true);
                EnableSpell(false, 1);
                defenseButtonArrow.SetActive(false);
                defenseCastArrow.SetActive(true);
                tutorialText.text = "Select this allied node to put a shield up. It will <color=red>increase its defense value</color>!";
                break;
            case 30:
                // Three seconds of play pass before step 31 unlocks input and spells for the final
                // conquest, which Update checks as five owned nodes.
                Time.timeScale = 1;
                inputController.SetActive(false);
                defenseCastArrow.SetActive(false);
                tutorialText.text = "Hold the line!";
                StartCoroutine(WaitForNextStep(3));
                break;
            case 31:
                inputController.SetActive(true);
                EnableAllSpells(true);
                conquerSecondRedArrow.SetActive(true);
                tutorialText.text = "Time to end this. Conquer the last node!";
                break;
            case 32:
                // Play ends paused; the next-step button leads to step 33.
                Time.timeScale = 0;
                inputController.SetActive(false);
                EnableAllSpells(false);
                conquerSecondRedArrow.SetActive(false);
                tutorialText.text = "Victory!\nGood job, commander. You're ready for the real war.\nGo and conquer these lands! Make us proud!";
                nextStepButton.SetActive(true);
                break;
            case 33:
                // The played flag is set on the shared save data before Save runs, so it is stored
                // before MainMenu loads.
                GameController.playingTutorial = false;
                PlayerGameData.current.tutorialPlayed = true;
                PersistenceController.Save();
                SceneManager.LoadScene("MainMenu");
                break;
        }

    }

    void EnableAllSpells(bool state)
    {
        // Sets each spell button's interactable state and fades its icon (child 1) to alpha 1 or
        // 0.5. The fade passes ignoreTimeScale as true, so it finishes even while the tutorial has
        // time paused.
        for(int i = 0; i < skillsButtons.transform.childCount; i++)
        {
            skillsButtons.transform.GetChild(i).GetComponent<Button>().interactable = state;
            float fadeValue = 1;
            if (!state)
                fadeValue = 0.5f;
            skillsButtons.transform.GetChild(i).GetChild(1).GetComponent<Image>().CrossFadeAlpha(fadeValue, 0.01f, true);
        }

    }

    void EnableSpell(bool state, int index)
    {
        // Single-button form of EnableAllSpells; an index at or beyond childCount makes GetChild
        // throw.
        skillsButtons.transform.GetChild(index).GetComponent<Button>().interactable = state;
        float fadeValue = 1;
        if (!state)
            fadeValue = 0.5f;
        skillsButtons.transform.GetChild(index).GetChild(1).GetComponent<Image>().CrossFadeAlpha(fadeValue, 0.01f, true);

    }

    IEnumerator WaitForNextStep(float seconds)
    {
        // WaitForSeconds counts scaled time, so this only advances while Time.timeScale is above
        // 0; every caller starts it at scale 1.
        yield return new WaitForSeconds(seconds);
        NextTutorialStep();
    }

    public void BackToMainMenu()
    {
        // Leaves without setting tutorialPlayed or saving, so the tutorial still counts as
        // unplayed.
        GameController.playingTutorial = false;
        SceneManager.LoadScene("MainMenu");
    }
}
