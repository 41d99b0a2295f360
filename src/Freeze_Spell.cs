/*
 * A floor-targeted spell that spawns a freezing area 0.3 units above the chosen ground point or
 * target position and gives it its slow value, freeze duration and the caster's team. The
 * screen-point path raycasts and casts only when the hit object is tagged Floor, matching
 * checkConditions; the object path uses the target's world position directly. Both paths charge
 * mana and start the coroutine that closes the area.
 */
using UnityEngine;
using System.Collections;

public class Freeze_Spell : Spell {
    public float areaDuration;
    public float buffDuration;
    public float movementValue;
    public GameObject freezePrefab;
    
    AudioController audioController;

    void Start() {
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
    }

    public override bool checkConditions(Vector3 position, int playerCasting) {
        Ray ray = Camera.main.ScreenPointToRay(position);
        // Cast ray and check if it hits the floor
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit)) {
            GameObject target = hit.collider.gameObject;
            if(target.tag.Equals("Floor")) {
                return true;
            }
        }
        return false;
    }

    public override void castSpell(Vector3 position, int playerCasting) {
        Ray ray = Camera.main.ScreenPointToRay(position);
        // Cast ray and check if it hits the floor
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit)) {
            GameObject target = hit.collider.gameObject;
            if(target.tag.Equals("Floor")) {
                audioController.playFreeze();
                GameObject effect = Instantiate(freezePrefab, hit.point + new Vector3(0f,0.3f,0f), freezePrefab.transform.rotation);
                effect.GetComponent<FreezeController>().movementValue = movementValue;
                effect.GetComponent<FreezeController>().duration = buffDuration;
                GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
                // players is indexed by the caster number, and the caster's team marks whose
                // troops are spared.
                int team = gc.players[playerCasting].team;
                effect.GetComponent<FreezeController>().alliedTeam = team;
                consumeMana(playerCasting);
                StartCoroutine(destroyArea(effect, areaDuration));

            }
        }
    }

    public override void castSpell(GameObject target, int playerCasting) {
        // The target's position is a world point, not a screen point, so the area is placed there
        audioController.playFreeze();
        GameObject effect = Instantiate(freezePrefab, target.transform.position + new Vector3(0f,0.3f,0f), freezePrefab.transform.rotation);
        effect.GetComponent<FreezeController>().movementValue = movementValue;
        effect.GetComponent<FreezeController>().duration = buffDuration;
        GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
        effect.GetComponent<FreezeController>().alliedTeam = gc.players[playerCasting].team;
        consumeMana(playerCasting);
        StartCoroutine(destroyArea(effect, areaDuration));
    }
    
    // Waits and then vanishes with the area
    IEnumerator destroyArea(GameObject area, float time)
    {
        yield return new WaitForSeconds(time);
        // Turning off the SphereCollider ends new freezes; freezes already started keep running as
        // coroutines on this object.
        area.GetComponent<SphereCollider>().enabled = false;
        // Destroying only after buffDuration plus 0.1 s lets a freeze that began just before the
        // collider closed finish and restore the unit's speed; destroying the object sooner would
        // stop those coroutines.
        Destroy(area, buffDuration + 0.1f);
    }

}
