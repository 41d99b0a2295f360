/*
 * A floor-targeted spell that spawns a buff area at the chosen ground point, or at a given
 * object's world position, and gives the area its attack value, buff duration and the caster's
 * team. checkConditions and the screen-point castSpell run the same raycast, so a cast happens
 * only when the ray under the pointer hits an object tagged Floor. After spawning, mana is charged
 * and a coroutine shuts the area's trigger after areaDuration and destroys the object later.
 */
using UnityEngine;
using System.Collections;

public class AttackBuff_Spell : Spell {
    public float areaDuration;
    public float buffDuration;
    public float attackValue;
    public GameObject attackBuffPrefab;
    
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

    /// <summary>
    /// position is a screen point, and the area is placed at the world point where the ray meets
    /// the floor.
    /// </summary>
    public override void castSpell(Vector3 position, int playerCasting) {
        Ray ray = Camera.main.ScreenPointToRay(position);
        // Cast ray and check if it hits the floor
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit)) {
            GameObject target = hit.collider.gameObject;
            if(target.tag.Equals("Floor")) {
                audioController.playAttack();
                GameObject effect = Instantiate(attackBuffPrefab, hit.point, new Quaternion(0, 0, 0, 0));
                effect.GetComponent<AttackBuffController>().attackValue = attackValue;
                effect.GetComponent<AttackBuffController>().duration = buffDuration;
                GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
                // The caster number indexes GameController.players, and that player's team becomes
                // the area's allied team.
                int team = gc.players[playerCasting].team;
                effect.GetComponent<AttackBuffController>().alliedTeam = team;
                consumeMana(playerCasting);
                StartCoroutine(destroyArea(effect, areaDuration));
            }
        }
    }
    
    /// <summary>
    /// The target's transform position is already a world point, so this path skips the raycast and
    /// goes to the three-argument overload.
    /// </summary>
    public override void castSpell(GameObject target, int playerCasting) {
        castSpell(target.transform.position, playerCasting, true);
    }

    public void castSpell(Vector3 position, int playerCasting, bool overrideCastSpell)
    {
        audioController.playAttack();
        GameObject effect = Instantiate(attackBuffPrefab, position, new Quaternion(0, 0, 0, 0));
        effect.GetComponent<AttackBuffController>().attackValue = attackValue;
        effect.GetComponent<AttackBuffController>().duration = buffDuration;
        GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
        int team = gc.players[playerCasting].team;
        effect.GetComponent<AttackBuffController>().alliedTeam = team;
        consumeMana(playerCasting);
        StartCoroutine(destroyArea(effect, areaDuration));
    }

    // Waits and then vanishes with the area
    IEnumerator destroyArea(GameObject area, float time)
    {
        yield return new WaitForSeconds(time);
        // Disabling the collider stops new troops from being buffed, while the object itself stays
        // for buffDuration plus one more second.
        area.GetComponent<SphereCollider>().enabled = false;
        Destroy(area, buffDuration + 1.0f);
    }

}
