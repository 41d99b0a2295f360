/*
 * Grants an attack buff, with this object's value and duration, to every troop of the allied team
 * that enters its trigger; enemy troops are ignored.
 */
using UnityEngine;

public class AttackBuffController : MonoBehaviour 
{
    public float duration;
    public float attackValue;
    public int alliedTeam;

    void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Troops" && other.gameObject.GetComponent<TroopsController>().team == alliedTeam) {
            other.gameObject.GetComponent<TroopsController>().ApplyAttackBuff(attackValue, duration);
        }
    }


}
