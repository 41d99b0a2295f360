/*
 * Slows enemy troops that enter its trigger: each one gets speed set to movementValue and is
 * marked frozen for duration seconds.
 */
using UnityEngine;
using System.Collections;

public class FreezeController : MonoBehaviour 
{
    public float duration;
    public float movementValue;
    public int alliedTeam;


    void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Troops" && other.gameObject.GetComponent<TroopsController>().team != alliedTeam) {
            StartCoroutine(freezeUnit(other.gameObject));
        }
    }

    /// <summary>
    /// Runs on this area object, so the area must outlive duration; afterwards speed is set to 0.6
    /// regardless of its earlier value.
    /// </summary>
    IEnumerator freezeUnit(GameObject unit) {
        unit.GetComponent<TroopsController>().speed = movementValue;
        unit.GetComponent<TroopsController>().frozen = true;
        yield return new WaitForSeconds(duration);
        unit.GetComponent<TroopsController>().frozen = false;
        unit.GetComponent<TroopsController>().speed = 0.6f;
    }

}
