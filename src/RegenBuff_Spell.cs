/*
 * Sets a higher regeneration rate on one of the caster's own non-tower nodes for duration seconds,
 * with a visual effect on top. NodeController adds regenRate times the physics step to strength,
 * so a rate of 2 over 5 seconds adds about 10 strength, up to the cap. When the wait ends the rate
 * is reset to 0.4 and the effect destroyed.
 */
using UnityEngine;
using System.Collections;

public class RegenBuff_Spell : Spell 
{
    public float duration;
    public float regenRate;
    public GameObject regenPrefab;
    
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
            // Only the tag is tested here; the ownership and tower checks are in checkConditions.
            if(target.tag.Equals("Node")) {
                castSpell(target, playerCasting);
            }
        }
    }

    public override void castSpell(GameObject target, int playerCasting) {
        audioController.playRegen();
        StartCoroutine(applyBuff(target, duration));
        consumeMana(playerCasting);
    }

    IEnumerator applyBuff(GameObject target, float duration) {
        target.GetComponent<NodeController>().regenRate = regenRate;
        
        // The prefab's position acts as an offset from the node.
        GameObject regenEffect = Instantiate(regenPrefab, target.transform.position + regenPrefab.transform.position, regenPrefab.transform.rotation);

        yield return new WaitForSeconds(duration);

        target.GetComponent<NodeController>().regenRate = 0.4f;
        Destroy(regenEffect); 
    }


}
