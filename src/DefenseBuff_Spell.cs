/*
 * Raises the defensive value of one of the caster's own non-tower nodes for a fixed time and shows
 * an effect on it. NodeController divides incoming damage by defensiveValue, so a value of 2
 * halves the damage: 12 points remove 6 strength. The coroutine sets the value, waits duration
 * seconds, then resets it to 1.0 and destroys the effect.
 */
using UnityEngine;
using System.Collections;

public class DefenseBuff_Spell : Spell 
{
    public float duration;
    public float defenseValue;
    public GameObject defenseBuffPrefab;

    AudioController audioController;

    void Start() {
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
    }

    public override bool checkConditions(Vector3 position, int playerCasting) {
        Ray ray = Camera.main.ScreenPointToRay(position);
        // Cast ray and check if it hits a node, only cast on the caster's own non-tower nodes
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit)) {
            GameObject target = hit.collider.gameObject;
            if(target.tag.Equals("Node") && target.GetComponent<NodeController>().player == playerCasting && !target.GetComponent<NodeController>().isTower) {
                return true;
            }
        }
        return false;
    }

    public override void castSpell(Vector3 position, int playerCasting) {
        Ray ray = Camera.main.ScreenPointToRay(position);
        // Cast ray and check if it hits a node
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit)) {
            GameObject target = hit.collider.gameObject;

            // Only the Node tag is tested here; the ownership and tower checks are in
            // checkConditions.
            if(target.tag.Equals("Node")) {
                castSpell(target, playerCasting);
            }
        }
    }

    public override void castSpell(GameObject target, int playerCasting) {
        audioController.playDefense();
        StartCoroutine(applyBuff(target, duration));
        consumeMana(playerCasting);
    }

    IEnumerator applyBuff(GameObject target, float duration) {
        target.GetComponent<NodeController>().defensiveValue = defenseValue;
        
        // The prefab's own position is added as an offset from the node's position.
        GameObject defenseBuffEffect = Instantiate(defenseBuffPrefab, target.transform.position + defenseBuffPrefab.transform.position, defenseBuffPrefab.transform.rotation);

        yield return new WaitForSeconds(duration);

        target.GetComponent<NodeController>().defensiveValue = 1.0f;
        Destroy(defenseBuffEffect); 
    }


}
