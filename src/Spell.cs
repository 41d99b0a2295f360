/*
 * Base class for spells: subclasses decide where a cast is valid and what it does, and call
 * consumeMana once the effect is placed. consumeMana logs an analytics design event for player 1
 * outside the tutorial, clears player 1's selected spell and highlight, then charges manaCost to
 * the caster's ManaController. hightlightSpell moves the spell's object and shows its first child.
 */
using UnityEngine;
using GameAnalyticsSDK;

public abstract class Spell : MonoBehaviour{
    public string spellName;
    public int manaCost;
    protected bool highlighted;

    public abstract bool checkConditions(Vector3 position, int playerCasting);
    public abstract void castSpell(Vector3 position, int playerCasting);
    public abstract void castSpell(GameObject target, int playerCasting);

    protected void consumeMana(int playerCasting) {

		// Track analytics for spells, only for the player
		if( !(GameController.playingTutorial) && playerCasting == 1 )
			GameAnalytics.NewDesignEvent("Spell:"+spellName+":Stage "+PlayerGameData.current.stage.ToString()+":"+PlayerGameData.current.playerName.ToString(), 0);
		
        if(playerCasting == 1) {
            hightlightSpell(false);
            SpellCaster.spellBeingCast = null;
        }

        GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
        Player p = gc.players[playerCasting];

        p.GetComponent<ManaController>().consumeMana(manaCost);
    }

    public void hightlightSpell(bool beingCast) {
        // The highlighted flag keeps the 25-unit x shift from being applied or undone twice in a
        // row.
        Vector3 hightlightPosition = new Vector3(25, 0, 0);
        
        if(beingCast) {
            if(!highlighted) {
                gameObject.transform.position += hightlightPosition;
                gameObject.transform.GetChild(0).gameObject.SetActive(true);
                highlighted = true;
            }
        }
        else {
            if(highlighted) {
                gameObject.transform.position -= hightlightPosition;
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                highlighted = false;
            }
        }
    }
    

}
