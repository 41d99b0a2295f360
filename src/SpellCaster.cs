/*
 * Tracks the one spell player 1 has selected, held in a static field that Spell.consumeMana clears
 * after a cast. Choosing a new spell selects it only if current mana covers its cost; otherwise a
 * message shows for one second. Choosing the selected spell again deselects it.
 */
using UnityEngine;
using System.Collections;

public class SpellCaster : MonoBehaviour {

	public static Spell spellBeingCast;
	public GameObject notEnoughManaText;
	public ManaController playerMana;
	public InputControllerSpell inputControllerSpell;
	public Spell[] spellList;
	public static Spell[] spells;

	void Awake() {
		// Awake publishes the inspector list through the static spells array.
		spells = spellList;
	}

	public void SetSpellBeingCast(Spell spell) {

		if(spellBeingCast == null || !spellBeingCast.Equals(spell)) {
			if(playerMana.currentMana >= spell.manaCost) {
				cancelActiveSpell();			
				spellBeingCast = spell;
				inputControllerSpell.casting = true;
				spell.hightlightSpell(true);
			}
			else {
                StartCoroutine(notEnoughManaMessage());
				Debug.Log("Not enough mana");
			}
		}
		else if(spellBeingCast.Equals(spell)) {
			spellBeingCast = null;
			inputControllerSpell.casting = false;
			spell.hightlightSpell(false);
		}
	}

	private void cancelActiveSpell() {
        if(spellBeingCast != null) {
			spellBeingCast.hightlightSpell(false);
        }
		spellBeingCast = null;
		inputControllerSpell.casting = false;
	}
    IEnumerator notEnoughManaMessage()
    {
        notEnoughManaText.SetActive(true);
        yield return new WaitForSeconds(1f);
        notEnoughManaText.SetActive(false);
    }

}
