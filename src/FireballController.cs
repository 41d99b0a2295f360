/*
 * Deals its damagePoints once to each troop of a team other than alliedTeam that enters the
 * trigger.
 */
using UnityEngine;

public class FireballController : MonoBehaviour 
{
    public float duration;
    public float damagePoints;
    public int alliedTeam;

    void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Troops" && other.gameObject.GetComponent<TroopsController>().team != alliedTeam) {
            other.gameObject.GetComponent<TroopsController>().TakeDamage(damagePoints);
        }
    }


}
